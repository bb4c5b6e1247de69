using System.Runtime.CompilerServices;

namespace FentaRix
{
	public sealed partial class FDataEncrypt
	{
		/// <summary>
		/// Passes every character of input through one of nine fixed substitution tables, chosen by
		/// table (0 to 8), and returns the joined result. Covered characters become the string
		/// ProtectedStrings.Get returns for that character's key. Every other character is copied
		/// as it is. Output that was stored or sent depends on the exact character-to-key pairs
		/// below. Changing any pair, or any key, means earlier output no longer matches what this
		/// method produces for the same input. NoInlining stops the JIT from folding this method
		/// into its callers, so it always runs as a call of its own.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		private static string ApplySubstitution(string input, int table)
		{
			// The result starts empty and only grows inside a matching table. A table outside 0 to
			// 8, negative ones included, matches no case and returns "" whatever the input is.
			// Empty input returns "" for every table.
			string text = "";
			// A null input throws NullReferenceException here, before any table is looked at. The
			// loops walk UTF-16 code units, not whole code points. A surrogate pair goes through
			// the default branch one half at a time, so it reaches the output intact and in order.
			char[] chars = input.ToCharArray();
			// Every table has the same shape. There are 93 cases, one for each printable ASCII
			// character except space and the backtick, plus a default that copies the character.
			// All nine tables use the same 93 distinct ProtectedStrings keys, listed in the same
			// order. Only the character given to each key differs. For example, key 124 goes to
			// '~' in table 0, '3' in 1, 'd' in 2, '\'' in 3, '(' in 4, 'K' in 5, 'w' in 6, 'e' in
			// 7 and 'D' in 8. The output does not record which table was used, so whatever reads
			// it back has to know the table number.
			switch (table)
			{
			// In table 0, "a b" becomes Get(10464) + " " + Get(10446). The space is copied as it
			// is because no table has a case for it.
			case 0:
			{
				foreach (char ch in chars)
				{
					// Cases are matched by value, so the order of the labels has no effect. Within
					// one table every character has its own key, so no two characters share a
					// replacement key. Moving a label changes nothing. Giving a character a
					// different key changes the output.
					switch (ch)
					{
					// Space, the backtick, control characters and everything outside ASCII land
					// here and are copied unchanged.
					default:
						text += ch.ToString();
						break;
					// Each replacement is appended once and never scanned again. A character
					// inside a returned string is not substituted a second time, even if it has a
					// case of its own in this table.
					case '~':
						text += ProtectedStrings.Get(124);
						break;
					case '&':
						text += ProtectedStrings.Get(8586);
						break;
					case 'n':
						text += ProtectedStrings.Get(10236);
						break;
					case '*':
						text += ProtectedStrings.Get(10242);
						break;
					case '?':
						text += ProtectedStrings.Get(10248);
						break;
					case '[':
						text += ProtectedStrings.Get(10254);
						break;
					case 'j':
						text += ProtectedStrings.Get(10260);
						break;
					case 'e':
						text += ProtectedStrings.Get(10266);
						break;
					case 'S':
						text += ProtectedStrings.Get(10272);
						break;
					case '2':
						text += ProtectedStrings.Get(3940);
						break;
					case 'I':
						text += ProtectedStrings.Get(10278);
						break;
					case 'u':
						text += ProtectedStrings.Get(10284);
						break;
					case '+':
						text += ProtectedStrings.Get(10290);
						break;
					case '9':
						text += ProtectedStrings.Get(10296);
						break;
					case 'K':
						text += ProtectedStrings.Get(10302);
						break;
					case 'o':
						text += ProtectedStrings.Get(10308);
						break;
					case 'F':
						text += ProtectedStrings.Get(10314);
						break;
					case '|':
						text += ProtectedStrings.Get(10320);
						break;
					case 'y':
						text += ProtectedStrings.Get(10326);
						break;
					case 'B':
						text += ProtectedStrings.Get(10332);
						break;
					case '4':
						text += ProtectedStrings.Get(10338);
						break;
					case 'C':
						text += ProtectedStrings.Get(10344);
						break;
					case 'M':
						text += ProtectedStrings.Get(10350);
						break;
					case 'p':
						text += ProtectedStrings.Get(10356);
						break;
					case 'm':
						text += ProtectedStrings.Get(10362);
						break;
					case 'v':
						text += ProtectedStrings.Get(10368);
						break;
					case ')':
						text += ProtectedStrings.Get(10374);
						break;
					case ';':
						text += ProtectedStrings.Get(10380);
						break;
					case '5':
						text += ProtectedStrings.Get(10386);
						break;
					case 'W':
						text += ProtectedStrings.Get(10392);
						break;
					case ':':
						text += ProtectedStrings.Get(10398);
						break;
					case ']':
						text += ProtectedStrings.Get(10404);
						break;
					case 'g':
						text += ProtectedStrings.Get(10410);
						break;
					case 's':
						text += ProtectedStrings.Get(10416);
						break;
					case 'd':
						text += ProtectedStrings.Get(10422);
						break;
					case 'V':
						text += ProtectedStrings.Get(10428);
						break;
					case '(':
						text += ProtectedStrings.Get(10434);
						break;
					case 'H':
						text += ProtectedStrings.Get(10440);
						break;
					case 'b':
						text += ProtectedStrings.Get(10446);
						break;
					case 'f':
						text += ProtectedStrings.Get(10452);
						break;
					case 'P':
						text += ProtectedStrings.Get(10458);
						break;
					case 'a':
						text += ProtectedStrings.Get(10464);
						break;
					case 'i':
						text += ProtectedStrings.Get(10470);
						break;
					case 'G':
						text += ProtectedStrings.Get(10476);
						break;
					case 'A':
						text += ProtectedStrings.Get(10482);
						break;
					case '7':
						text += ProtectedStrings.Get(10488);
						break;
					case '-':
						text += ProtectedStrings.Get(10494);
						break;
					case '^':
						text += ProtectedStrings.Get(5888);
						break;
					case 'q':
						text += ProtectedStrings.Get(10500);
						break;
					case 'Z':
						text += ProtectedStrings.Get(10506);
						break;
					case '%':
						text += ProtectedStrings.Get(10512);
						break;
					case 'Q':
						text += ProtectedStrings.Get(10518);
						break;
					case '8':
						text += ProtectedStrings.Get(10524);
						break;
					case 'r':
						text += ProtectedStrings.Get(5894);
						break;
					case 'X':
						text += ProtectedStrings.Get(10530);
						break;
					case 'N':
						text += ProtectedStrings.Get(386);
						break;
					case 'R':
						text += ProtectedStrings.Get(10536);
						break;
					case '_':
						text += ProtectedStrings.Get(10542);
						break;
					case 'k':
						text += ProtectedStrings.Get(10548);
						break;
					case '!':
						text += ProtectedStrings.Get(7168);
						break;
					case '$':
						text += ProtectedStrings.Get(1038);
						break;
					case 'w':
						text += ProtectedStrings.Get(10554);
						break;
					case '{':
						text += ProtectedStrings.Get(10560);
						break;
					case '.':
						text += ProtectedStrings.Get(10566);
						break;
					case 't':
						text += ProtectedStrings.Get(10572);
						break;
					case 'z':
						text += ProtectedStrings.Get(140);
						break;
					case '0':
						text += ProtectedStrings.Get(10578);
						break;
					case 'l':
						text += ProtectedStrings.Get(10584);
						break;
					case 'x':
						text += ProtectedStrings.Get(10590);
						break;
					case 'h':
						text += ProtectedStrings.Get(10596);
						break;
					case 'J':
						text += ProtectedStrings.Get(10602);
						break;
					case 'E':
						text += ProtectedStrings.Get(10608);
						break;
					case 'U':
						text += ProtectedStrings.Get(3850);
						break;
					case 'D':
						text += ProtectedStrings.Get(576);
						break;
					case 'L':
						text += ProtectedStrings.Get(10614);
						break;
					case '#':
						text += ProtectedStrings.Get(5226);
						break;
					case 'c':
						text += ProtectedStrings.Get(2924);
						break;
					case 'Y':
						text += ProtectedStrings.Get(3364);
						break;
					case '6':
						text += ProtectedStrings.Get(3370);
						break;
					case 'T':
						text += ProtectedStrings.Get(146);
						break;
					case ',':
						text += ProtectedStrings.Get(152);
						break;
					case '1':
						text += ProtectedStrings.Get(5538);
						break;
					case '\'':
						text += ProtectedStrings.Get(10620);
						break;
					case '"':
						text += ProtectedStrings.Get(10626);
						break;
					case 'O':
						text += ProtectedStrings.Get(10632);
						break;
					case '\\':
						text += ProtectedStrings.Get(1044);
						break;
					case '=':
						text += ProtectedStrings.Get(10638);
						break;
					case '>':
						text += ProtectedStrings.Get(10644);
						break;
					case '@':
						text += ProtectedStrings.Get(10650);
						break;
					case '}':
						text += ProtectedStrings.Get(10656);
						break;
					case '/':
						text += ProtectedStrings.Get(4276);
						break;
					case '3':
						text += ProtectedStrings.Get(260);
						break;
					case '<':
						text += ProtectedStrings.Get(102);
						break;
					}
				}
				// This break leaves the outer switch once every character is done, so only one
				// table ever runs for a call.
				break;
			}
			// Table 1. For example, 'a' takes key 10242 and '0' takes key 3850. The same keys
			// belong to other characters in table 0.
			case 1:
			{
				foreach (char ch in chars)
				{
					switch (ch)
					{
					// Characters outside the 93 covered ones are copied unchanged here too,
					// exactly as in table 0.
					default:
						text += ch.ToString();
						break;
					// Key 124 opens every table's list. Here it belongs to '3', while table 0
					// gives it to '~'.
					case '3':
						text += ProtectedStrings.Get(124);
						break;
					case '~':
						text += ProtectedStrings.Get(8586);
						break;
					case '$':
						text += ProtectedStrings.Get(10236);
						break;
					case 'a':
						text += ProtectedStrings.Get(10242);
						break;
					case 'Z':
						text += ProtectedStrings.Get(10248);
						break;
					case '&':
						text += ProtectedStrings.Get(10254);
						break;
					case '2':
						text += ProtectedStrings.Get(10260);
						break;
					case 'k':
						text += ProtectedStrings.Get(10266);
						break;
					case 'V':
						text += ProtectedStrings.Get(10272);
						break;
					case ':':
						text += ProtectedStrings.Get(3940);
						break;
					case 'W':
						text += ProtectedStrings.Get(10278);
						break;
					case 'y':
						text += ProtectedStrings.Get(10284);
						break;
					case '"':
						text += ProtectedStrings.Get(10290);
						break;
					case 't':
						text += ProtectedStrings.Get(10296);
						break;
					case 'r':
						text += ProtectedStrings.Get(10302);
						break;
					case '{':
						text += ProtectedStrings.Get(10308);
						break;
					case 'I':
						text += ProtectedStrings.Get(10314);
						break;
					case '-':
						text += ProtectedStrings.Get(10320);
						break;
					case 'O':
						text += ProtectedStrings.Get(10326);
						break;
					case 'b':
						text += ProtectedStrings.Get(10332);
						break;
					case '}':
						text += ProtectedStrings.Get(10338);
						break;
					case '%':
						text += ProtectedStrings.Get(10344);
						break;
					case '8':
						text += ProtectedStrings.Get(10350);
						break;
					case 'G':
						text += ProtectedStrings.Get(10356);
						break;
					case 'w':
						text += ProtectedStrings.Get(10362);
						break;
					case 'i':
						text += ProtectedStrings.Get(10368);
						break;
					case 'c':
						text += ProtectedStrings.Get(10374);
						break;
					case '>':
						text += ProtectedStrings.Get(10380);
						break;
					case '(':
						text += ProtectedStrings.Get(10386);
						break;
					case 'm':
						text += ProtectedStrings.Get(10392);
						break;
					case 'p':
						text += ProtectedStrings.Get(10398);
						break;
					case '|':
						text += ProtectedStrings.Get(10404);
						break;
					case 'q':
						text += ProtectedStrings.Get(10410);
						break;
					case 'A':
						text += ProtectedStrings.Get(10416);
						break;
					case 'd':
						text += ProtectedStrings.Get(10422);
						break;
					case 'j':
						text += ProtectedStrings.Get(10428);
						break;
					case 'Y':
						text += ProtectedStrings.Get(10434);
						break;
					case ')':
						text += ProtectedStrings.Get(10440);
						break;
					case ';':
						text += ProtectedStrings.Get(10446);
						break;
					case 'K':
						text += ProtectedStrings.Get(10452);
						break;
					case '^':
						text += ProtectedStrings.Get(10458);
						break;
					case '5':
						text += ProtectedStrings.Get(10464);
						break;
					case 'g':
						text += ProtectedStrings.Get(10470);
						break;
					case 'J':
						text += ProtectedStrings.Get(10476);
						break;
					case 'X':
						text += ProtectedStrings.Get(10482);
						break;
					case 'v':
						text += ProtectedStrings.Get(10488);
						break;
					case '.':
						text += ProtectedStrings.Get(10494);
						break;
					case '4':
						text += ProtectedStrings.Get(5888);
						break;
					case 'D':
						text += ProtectedStrings.Get(10500);
						break;
					case ',':
						text += ProtectedStrings.Get(10506);
						break;
					case '7':
						text += ProtectedStrings.Get(10512);
						break;
					case 'u':
						text += ProtectedStrings.Get(10518);
						break;
					case 'o':
						text += ProtectedStrings.Get(10524);
						break;
					case '\\':
						text += ProtectedStrings.Get(5894);
						break;
					case '!':
						text += ProtectedStrings.Get(10530);
						break;
					case 'U':
						text += ProtectedStrings.Get(386);
						break;
					case 'e':
						text += ProtectedStrings.Get(10536);
						break;
					case 'N':
						text += ProtectedStrings.Get(10542);
						break;
					case 'T':
						text += ProtectedStrings.Get(10548);
						break;
					case 'E':
						text += ProtectedStrings.Get(7168);
						break;
					case '<':
						text += ProtectedStrings.Get(1038);
						break;
					case 'f':
						text += ProtectedStrings.Get(10554);
						break;
					case '+':
						text += ProtectedStrings.Get(10560);
						break;
					case 'n':
						text += ProtectedStrings.Get(10566);
						break;
					case 'B':
						text += ProtectedStrings.Get(10572);
						break;
					case 'h':
						text += ProtectedStrings.Get(140);
						break;
					case '=':
						text += ProtectedStrings.Get(10578);
						break;
					case 'F':
						text += ProtectedStrings.Get(10584);
						break;
					case '1':
						text += ProtectedStrings.Get(10590);
						break;
					case '\'':
						text += ProtectedStrings.Get(10596);
						break;
					case '@':
						text += ProtectedStrings.Get(10602);
						break;
					case '?':
						text += ProtectedStrings.Get(10608);
						break;
					case '0':
						text += ProtectedStrings.Get(3850);
						break;
					case '_':
						text += ProtectedStrings.Get(576);
						break;
					case 'z':
						text += ProtectedStrings.Get(10614);
						break;
					case 'S':
						text += ProtectedStrings.Get(5226);
						break;
					case 'Q':
						text += ProtectedStrings.Get(2924);
						break;
					case '*':
						text += ProtectedStrings.Get(3364);
						break;
					case 'l':
						text += ProtectedStrings.Get(3370);
						break;
					case 's':
						text += ProtectedStrings.Get(146);
						break;
					case 'x':
						text += ProtectedStrings.Get(152);
						break;
					case '9':
						text += ProtectedStrings.Get(5538);
						break;
					case '#':
						text += ProtectedStrings.Get(10620);
						break;
					case 'P':
						text += ProtectedStrings.Get(10626);
						break;
					case 'M':
						text += ProtectedStrings.Get(10632);
						break;
					case 'H':
						text += ProtectedStrings.Get(1044);
						break;
					case 'R':
						text += ProtectedStrings.Get(10638);
						break;
					case '[':
						text += ProtectedStrings.Get(10644);
						break;
					case 'L':
						text += ProtectedStrings.Get(10650);
						break;
					case '/':
						text += ProtectedStrings.Get(10656);
						break;
					case 'C':
						text += ProtectedStrings.Get(4276);
						break;
					case ']':
						text += ProtectedStrings.Get(260);
						break;
					case '6':
						text += ProtectedStrings.Get(102);
						break;
					}
				}
				// The break ends table 1. Without it the code would fail to compile, because C#
				// does not let one switch section fall into the next.
				break;
			}
			// Table 2. For example, 'a' takes key 10542 and '0' takes key 10386.
			case 2:
			{
				foreach (char ch in chars)
				{
					switch (ch)
					{
					// Copies the same uncovered characters unchanged as the other tables do.
					default:
						text += ch.ToString();
						break;
					// In this table key 124 belongs to 'd' and key 8586 to 'k'.
					case 'd':
						text += ProtectedStrings.Get(124);
						break;
					case 'k':
						text += ProtectedStrings.Get(8586);
						break;
					case '$':
						text += ProtectedStrings.Get(10236);
						break;
					case 'E':
						text += ProtectedStrings.Get(10242);
						break;
					case 't':
						text += ProtectedStrings.Get(10248);
						break;
					case '~':
						text += ProtectedStrings.Get(10254);
						break;
					case 'U':
						text += ProtectedStrings.Get(10260);
						break;
					case '6':
						text += ProtectedStrings.Get(10266);
						break;
					case 'H':
						text += ProtectedStrings.Get(10272);
						break;
					case '<':
						text += ProtectedStrings.Get(3940);
						break;
					case '_':
						text += ProtectedStrings.Get(10278);
						break;
					case 'p':
						text += ProtectedStrings.Get(10284);
						break;
					case 'P':
						text += ProtectedStrings.Get(10290);
						break;
					case '?':
						text += ProtectedStrings.Get(10296);
						break;
					case '%':
						text += ProtectedStrings.Get(10302);
						break;
					case ';':
						text += ProtectedStrings.Get(10308);
						break;
					case 'y':
						text += ProtectedStrings.Get(10314);
						break;
					case 'o':
						text += ProtectedStrings.Get(10320);
						break;
					case '=':
						text += ProtectedStrings.Get(10326);
						break;
					case ']':
						text += ProtectedStrings.Get(10332);
						break;
					case 'J':
						text += ProtectedStrings.Get(10338);
						break;
					case ':':
						text += ProtectedStrings.Get(10344);
						break;
					case '.':
						text += ProtectedStrings.Get(10350);
						break;
					case '\\':
						text += ProtectedStrings.Get(10356);
						break;
					case 'O':
						text += ProtectedStrings.Get(10362);
						break;
					case '@':
						text += ProtectedStrings.Get(10368);
						break;
					case 'm':
						text += ProtectedStrings.Get(10374);
						break;
					case 'L':
						text += ProtectedStrings.Get(10380);
						break;
					case '0':
						text += ProtectedStrings.Get(10386);
						break;
					case 'w':
						text += ProtectedStrings.Get(10392);
						break;
					case 'u':
						text += ProtectedStrings.Get(10398);
						break;
					case 'X':
						text += ProtectedStrings.Get(10404);
						break;
					case '#':
						text += ProtectedStrings.Get(10410);
						break;
					case '*':
						text += ProtectedStrings.Get(10416);
						break;
					case 'T':
						text += ProtectedStrings.Get(10422);
						break;
					case '9':
						text += ProtectedStrings.Get(10428);
						break;
					case 'z':
						text += ProtectedStrings.Get(10434);
						break;
					case 'l':
						text += ProtectedStrings.Get(10440);
						break;
					case '\'':
						text += ProtectedStrings.Get(10446);
						break;
					case 'R':
						text += ProtectedStrings.Get(10452);
						break;
					case 'V':
						text += ProtectedStrings.Get(10458);
						break;
					case '3':
						text += ProtectedStrings.Get(10464);
						break;
					case 'Q':
						text += ProtectedStrings.Get(10470);
						break;
					case 'Y':
						text += ProtectedStrings.Get(10476);
						break;
					case '[':
						text += ProtectedStrings.Get(10482);
						break;
					case 'M':
						text += ProtectedStrings.Get(10488);
						break;
					case ')':
						text += ProtectedStrings.Get(10494);
						break;
					case '+':
						text += ProtectedStrings.Get(5888);
						break;
					case 'j':
						text += ProtectedStrings.Get(10500);
						break;
					case '&':
						text += ProtectedStrings.Get(10506);
						break;
					case 'b':
						text += ProtectedStrings.Get(10512);
						break;
					case 'h':
						text += ProtectedStrings.Get(10518);
						break;
					case 'N':
						text += ProtectedStrings.Get(10524);
						break;
					case '4':
						text += ProtectedStrings.Get(5894);
						break;
					case 'W':
						text += ProtectedStrings.Get(10530);
						break;
					case 'Z':
						text += ProtectedStrings.Get(386);
						break;
					case '/':
						text += ProtectedStrings.Get(10536);
						break;
					case 'a':
						text += ProtectedStrings.Get(10542);
						break;
					case 'S':
						text += ProtectedStrings.Get(10548);
						break;
					case 'i':
						text += ProtectedStrings.Get(7168);
						break;
					case '2':
						text += ProtectedStrings.Get(1038);
						break;
					case 'I':
						text += ProtectedStrings.Get(10554);
						break;
					case '8':
						text += ProtectedStrings.Get(10560);
						break;
					case 'g':
						text += ProtectedStrings.Get(10566);
						break;
					case 'e':
						text += ProtectedStrings.Get(10572);
						break;
					case ',':
						text += ProtectedStrings.Get(140);
						break;
					case 'q':
						text += ProtectedStrings.Get(10578);
						break;
					case '1':
						text += ProtectedStrings.Get(10584);
						break;
					case 'B':
						text += ProtectedStrings.Get(10590);
						break;
					case 's':
						text += ProtectedStrings.Get(10596);
						break;
					case 'K':
						text += ProtectedStrings.Get(10602);
						break;
					case 'f':
						text += ProtectedStrings.Get(10608);
						break;
					case 'F':
						text += ProtectedStrings.Get(3850);
						break;
					case '}':
						text += ProtectedStrings.Get(576);
						break;
					case 'A':
						text += ProtectedStrings.Get(10614);
						break;
					case '(':
						text += ProtectedStrings.Get(5226);
						break;
					case '{':
						text += ProtectedStrings.Get(2924);
						break;
					case 'C':
						text += ProtectedStrings.Get(3364);
						break;
					case 'c':
						text += ProtectedStrings.Get(3370);
						break;
					case '|':
						text += ProtectedStrings.Get(146);
						break;
					case '>':
						text += ProtectedStrings.Get(152);
						break;
					case '!':
						text += ProtectedStrings.Get(5538);
						break;
					case 'v':
						text += ProtectedStrings.Get(10620);
						break;
					case 'r':
						text += ProtectedStrings.Get(10626);
						break;
					case '5':
						text += ProtectedStrings.Get(10632);
						break;
					case '"':
						text += ProtectedStrings.Get(1044);
						break;
					case '-':
						text += ProtectedStrings.Get(10638);
						break;
					case 'D':
						text += ProtectedStrings.Get(10644);
						break;
					case 'x':
						text += ProtectedStrings.Get(10650);
						break;
					case 'n':
						text += ProtectedStrings.Get(10656);
						break;
					case 'G':
						text += ProtectedStrings.Get(4276);
						break;
					case '^':
						text += ProtectedStrings.Get(260);
						break;
					case '7':
						text += ProtectedStrings.Get(102);
						break;
					}
				}
				// Ends table 2. No other table runs in the same call.
				break;
			}
			// Table 3. For example, 'a' takes key 10656 and '0' takes key 10476. The input "a0"
			// therefore becomes Get(10656) + Get(10476).
			case 3:
			{
				foreach (char ch in chars)
				{
					switch (ch)
					{
					// Copies the same uncovered characters unchanged as the other tables do.
					default:
						text += ch.ToString();
						break;
					// In this table key 124 belongs to the single quote and key 8586 to '?'.
					case '\'':
						text += ProtectedStrings.Get(124);
						break;
					case '?':
						text += ProtectedStrings.Get(8586);
						break;
					case 'S':
						text += ProtectedStrings.Get(10236);
						break;
					case '$':
						text += ProtectedStrings.Get(10242);
						break;
					case '9':
						text += ProtectedStrings.Get(10248);
						break;
					case 'm':
						text += ProtectedStrings.Get(10254);
						break;
					case '4':
						text += ProtectedStrings.Get(10260);
						break;
					case 'X':
						text += ProtectedStrings.Get(10266);
						break;
					case 'P':
						text += ProtectedStrings.Get(10272);
						break;
					case 'Q':
						text += ProtectedStrings.Get(3940);
						break;
					case 'N':
						text += ProtectedStrings.Get(10278);
						break;
					case 'W':
						text += ProtectedStrings.Get(10284);
						break;
					case 'v':
						text += ProtectedStrings.Get(10290);
						break;
					case 'H':
						text += ProtectedStrings.Get(10296);
						break;
					case 'U':
						text += ProtectedStrings.Get(10302);
						break;
					case 'F':
						text += ProtectedStrings.Get(10308);
						break;
					case 'D':
						text += ProtectedStrings.Get(10314);
						break;
					case '^':
						text += ProtectedStrings.Get(10320);
						break;
					case 'O':
						text += ProtectedStrings.Get(10326);
						break;
					case 'T':
						text += ProtectedStrings.Get(10332);
						break;
					case 'E':
						text += ProtectedStrings.Get(10338);
						break;
					case ';':
						text += ProtectedStrings.Get(10344);
						break;
					case 'I':
						text += ProtectedStrings.Get(10350);
						break;
					case '7':
						text += ProtectedStrings.Get(10356);
						break;
					case '3':
						text += ProtectedStrings.Get(10362);
						break;
					case '~':
						text += ProtectedStrings.Get(10368);
						break;
					case 'G':
						text += ProtectedStrings.Get(10374);
						break;
					case '}':
						text += ProtectedStrings.Get(10380);
						break;
					case 'Z':
						text += ProtectedStrings.Get(10386);
						break;
					case 'J':
						text += ProtectedStrings.Get(10392);
						break;
					case '*':
						text += ProtectedStrings.Get(10398);
						break;
					case '>':
						text += ProtectedStrings.Get(10404);
						break;
					case 'V':
						text += ProtectedStrings.Get(10410);
						break;
					case 'y':
						text += ProtectedStrings.Get(10416);
						break;
					case '|':
						text += ProtectedStrings.Get(10422);
						break;
					case 's':
						text += ProtectedStrings.Get(10428);
						break;
					case 'k':
						text += ProtectedStrings.Get(10434);
						break;
					case '=':
						text += ProtectedStrings.Get(10440);
						break;
					case 'q':
						text += ProtectedStrings.Get(10446);
						break;
					case '[':
						text += ProtectedStrings.Get(10452);
						break;
					case '-':
						text += ProtectedStrings.Get(10458);
						break;
					case 'i':
						text += ProtectedStrings.Get(10464);
						break;
					case '"':
						text += ProtectedStrings.Get(10470);
						break;
					case '0':
						text += ProtectedStrings.Get(10476);
						break;
					case 'j':
						text += ProtectedStrings.Get(10482);
						break;
					case 'c':
						text += ProtectedStrings.Get(10488);
						break;
					case 'x':
						text += ProtectedStrings.Get(10494);
						break;
					case '!':
						text += ProtectedStrings.Get(5888);
						break;
					case '#':
						text += ProtectedStrings.Get(10500);
						break;
					case 'b':
						text += ProtectedStrings.Get(10506);
						break;
					case 'd':
						text += ProtectedStrings.Get(10512);
						break;
					case 'u':
						text += ProtectedStrings.Get(10518);
						break;
					case ')':
						text += ProtectedStrings.Get(10524);
						break;
					case 'C':
						text += ProtectedStrings.Get(5894);
						break;
					case ',':
						text += ProtectedStrings.Get(10530);
						break;
					case 'B':
						text += ProtectedStrings.Get(386);
						break;
					case 'w':
						text += ProtectedStrings.Get(10536);
						break;
					case ']':
						text += ProtectedStrings.Get(10542);
						break;
					case ':':
						text += ProtectedStrings.Get(10548);
						break;
					case '<':
						text += ProtectedStrings.Get(7168);
						break;
					case 'Y':
						text += ProtectedStrings.Get(1038);
						break;
					case 'M':
						text += ProtectedStrings.Get(10554);
						break;
					case '&':
						text += ProtectedStrings.Get(10560);
						break;
					case 'l':
						text += ProtectedStrings.Get(10566);
						break;
					case '_':
						text += ProtectedStrings.Get(10572);
						break;
					case 'z':
						text += ProtectedStrings.Get(140);
						break;
					case '8':
						text += ProtectedStrings.Get(10578);
						break;
					case '.':
						text += ProtectedStrings.Get(10584);
						break;
					case '(':
						text += ProtectedStrings.Get(10590);
						break;
					case 'f':
						text += ProtectedStrings.Get(10596);
						break;
					case '+':
						text += ProtectedStrings.Get(10602);
						break;
					case 'p':
						text += ProtectedStrings.Get(10608);
						break;
					case '\\':
						text += ProtectedStrings.Get(3850);
						break;
					case 'n':
						text += ProtectedStrings.Get(576);
						break;
					case 'o':
						text += ProtectedStrings.Get(10614);
						break;
					case 'h':
						text += ProtectedStrings.Get(5226);
						break;
					case '@':
						text += ProtectedStrings.Get(2924);
						break;
					case 'R':
						text += ProtectedStrings.Get(3364);
						break;
					case 'r':
						text += ProtectedStrings.Get(3370);
						break;
					case '{':
						text += ProtectedStrings.Get(146);
						break;
					case 't':
						text += ProtectedStrings.Get(152);
						break;
					case 'L':
						text += ProtectedStrings.Get(5538);
						break;
					case 'K':
						text += ProtectedStrings.Get(10620);
						break;
					case '6':
						text += ProtectedStrings.Get(10626);
						break;
					case '%':
						text += ProtectedStrings.Get(10632);
						break;
					case 'A':
						text += ProtectedStrings.Get(1044);
						break;
					case '5':
						text += ProtectedStrings.Get(10638);
						break;
					case '2':
						text += ProtectedStrings.Get(10644);
						break;
					case 'g':
						text += ProtectedStrings.Get(10650);
						break;
					case 'a':
						text += ProtectedStrings.Get(10656);
						break;
					case '1':
						text += ProtectedStrings.Get(4276);
						break;
					case '/':
						text += ProtectedStrings.Get(260);
						break;
					case 'e':
						text += ProtectedStrings.Get(102);
						break;
					}
				}
				// Ends table 3.
				break;
			}
			// Table 4. For example, 'a' takes key 10650 and '0' takes key 10506.
			case 4:
			{
				foreach (char ch in chars)
				{
					switch (ch)
					{
					// Copies the same uncovered characters unchanged as the other tables do.
					default:
						text += ch.ToString();
						break;
					// In this table key 124 belongs to '(' and key 8586 to 'O'.
					case '(':
						text += ProtectedStrings.Get(124);
						break;
					case 'O':
						text += ProtectedStrings.Get(8586);
						break;
					case 'K':
						text += ProtectedStrings.Get(10236);
						break;
					case 'z':
						text += ProtectedStrings.Get(10242);
						break;
					case '^':
						text += ProtectedStrings.Get(10248);
						break;
					case '~':
						text += ProtectedStrings.Get(10254);
						break;
					case 'b':
						text += ProtectedStrings.Get(10260);
						break;
					case '+':
						text += ProtectedStrings.Get(10266);
						break;
					case '2':
						text += ProtectedStrings.Get(10272);
						break;
					case '5':
						text += ProtectedStrings.Get(3940);
						break;
					case 'p':
						text += ProtectedStrings.Get(10278);
						break;
					case 'T':
						text += ProtectedStrings.Get(10284);
						break;
					case 'V':
						text += ProtectedStrings.Get(10290);
						break;
					case '4':
						text += ProtectedStrings.Get(10296);
						break;
					case '6':
						text += ProtectedStrings.Get(10302);
						break;
					case 'm':
						text += ProtectedStrings.Get(10308);
						break;
					case '@':
						text += ProtectedStrings.Get(10314);
						break;
					case 'u':
						text += ProtectedStrings.Get(10320);
						break;
					case '"':
						text += ProtectedStrings.Get(10326);
						break;
					case 'i':
						text += ProtectedStrings.Get(10332);
						break;
					case '=':
						text += ProtectedStrings.Get(10338);
						break;
					case '<':
						text += ProtectedStrings.Get(10344);
						break;
					case 't':
						text += ProtectedStrings.Get(10350);
						break;
					case 'H':
						text += ProtectedStrings.Get(10356);
						break;
					case ':':
						text += ProtectedStrings.Get(10362);
						break;
					case ')':
						text += ProtectedStrings.Get(10368);
						break;
					case '_':
						text += ProtectedStrings.Get(10374);
						break;
					case '*':
						text += ProtectedStrings.Get(10380);
						break;
					case '[':
						text += ProtectedStrings.Get(10386);
						break;
					case 'Q':
						text += ProtectedStrings.Get(10392);
						break;
					case 'E':
						text += ProtectedStrings.Get(10398);
						break;
					case 'R':
						text += ProtectedStrings.Get(10404);
						break;
					case 'e':
						text += ProtectedStrings.Get(10410);
						break;
					case 'A':
						text += ProtectedStrings.Get(10416);
						break;
					case '#':
						text += ProtectedStrings.Get(10422);
						break;
					case 'Z':
						text += ProtectedStrings.Get(10428);
						break;
					case 'd':
						text += ProtectedStrings.Get(10434);
						break;
					case 'r':
						text += ProtectedStrings.Get(10440);
						break;
					case '.':
						text += ProtectedStrings.Get(10446);
						break;
					case '|':
						text += ProtectedStrings.Get(10452);
						break;
					case '!':
						text += ProtectedStrings.Get(10458);
						break;
					case '9':
						text += ProtectedStrings.Get(10464);
						break;
					case '$':
						text += ProtectedStrings.Get(10470);
						break;
					case 'h':
						text += ProtectedStrings.Get(10476);
						break;
					case '}':
						text += ProtectedStrings.Get(10482);
						break;
					case 'v':
						text += ProtectedStrings.Get(10488);
						break;
					case 'N':
						text += ProtectedStrings.Get(10494);
						break;
					case 'G':
						text += ProtectedStrings.Get(5888);
						break;
					case 'L':
						text += ProtectedStrings.Get(10500);
						break;
					case '0':
						text += ProtectedStrings.Get(10506);
						break;
					case ']':
						text += ProtectedStrings.Get(10512);
						break;
					case '-':
						text += ProtectedStrings.Get(10518);
						break;
					case 'o':
						text += ProtectedStrings.Get(10524);
						break;
					case 'S':
						text += ProtectedStrings.Get(5894);
						break;
					case 'W':
						text += ProtectedStrings.Get(10530);
						break;
					case ';':
						text += ProtectedStrings.Get(386);
						break;
					case 'U':
						text += ProtectedStrings.Get(10536);
						break;
					case 'X':
						text += ProtectedStrings.Get(10542);
						break;
					case 'I':
						text += ProtectedStrings.Get(10548);
						break;
					case 'M':
						text += ProtectedStrings.Get(7168);
						break;
					case 'y':
						text += ProtectedStrings.Get(1038);
						break;
					case 'w':
						text += ProtectedStrings.Get(10554);
						break;
					case '3':
						text += ProtectedStrings.Get(10560);
						break;
					case ',':
						text += ProtectedStrings.Get(10566);
						break;
					case 'q':
						text += ProtectedStrings.Get(10572);
						break;
					case 'x':
						text += ProtectedStrings.Get(140);
						break;
					case 'C':
						text += ProtectedStrings.Get(10578);
						break;
					case 'n':
						text += ProtectedStrings.Get(10584);
						break;
					case '%':
						text += ProtectedStrings.Get(10590);
						break;
					case 'l':
						text += ProtectedStrings.Get(10596);
						break;
					case 'k':
						text += ProtectedStrings.Get(10602);
						break;
					case 's':
						text += ProtectedStrings.Get(10608);
						break;
					case 'g':
						text += ProtectedStrings.Get(3850);
						break;
					case 'D':
						text += ProtectedStrings.Get(576);
						break;
					case '\'':
						text += ProtectedStrings.Get(10614);
						break;
					case 'F':
						text += ProtectedStrings.Get(5226);
						break;
					case 'B':
						text += ProtectedStrings.Get(2924);
						break;
					case '&':
						text += ProtectedStrings.Get(3364);
						break;
					case '{':
						text += ProtectedStrings.Get(3370);
						break;
					case 'j':
						text += ProtectedStrings.Get(146);
						break;
					case '?':
						text += ProtectedStrings.Get(152);
						break;
					case '>':
						text += ProtectedStrings.Get(5538);
						break;
					case 'J':
						text += ProtectedStrings.Get(10620);
						break;
					case 'f':
						text += ProtectedStrings.Get(10626);
						break;
					case '/':
						text += ProtectedStrings.Get(10632);
						break;
					case 'P':
						text += ProtectedStrings.Get(1044);
						break;
					case '\\':
						text += ProtectedStrings.Get(10638);
						break;
					case '7':
						text += ProtectedStrings.Get(10644);
						break;
					case 'a':
						text += ProtectedStrings.Get(10650);
						break;
					case 'Y':
						text += ProtectedStrings.Get(10656);
						break;
					case '8':
						text += ProtectedStrings.Get(4276);
						break;
					case '1':
						text += ProtectedStrings.Get(260);
						break;
					case 'c':
						text += ProtectedStrings.Get(102);
						break;
					}
				}
				// Ends table 4.
				break;
			}
			// Table 5. For example, 'a' takes key 10326 and '0' takes key 10278.
			case 5:
			{
				foreach (char ch in chars)
				{
					switch (ch)
					{
					// Copies the same uncovered characters unchanged as the other tables do.
					default:
						text += ch.ToString();
						break;
					// In this table key 124 belongs to 'K' and key 8586 to 'N'.
					case 'K':
						text += ProtectedStrings.Get(124);
						break;
					case 'N':
						text += ProtectedStrings.Get(8586);
						break;
					case 'f':
						text += ProtectedStrings.Get(10236);
						break;
					case 'q':
						text += ProtectedStrings.Get(10242);
						break;
					case 'Y':
						text += ProtectedStrings.Get(10248);
						break;
					case '-':
						text += ProtectedStrings.Get(10254);
						break;
					case 'U':
						text += ProtectedStrings.Get(10260);
						break;
					case 'k':
						text += ProtectedStrings.Get(10266);
						break;
					case 'b':
						text += ProtectedStrings.Get(10272);
						break;
					case 'c':
						text += ProtectedStrings.Get(3940);
						break;
					case '0':
						text += ProtectedStrings.Get(10278);
						break;
					case 'i':
						text += ProtectedStrings.Get(10284);
						break;
					case ';':
						text += ProtectedStrings.Get(10290);
						break;
					case '5':
						text += ProtectedStrings.Get(10296);
						break;
					case 'h':
						text += ProtectedStrings.Get(10302);
						break;
					case '2':
						text += ProtectedStrings.Get(10308);
						break;
					case '/':
						text += ProtectedStrings.Get(10314);
						break;
					case 's':
						text += ProtectedStrings.Get(10320);
						break;
					case 'a':
						text += ProtectedStrings.Get(10326);
						break;
					case 'J':
						text += ProtectedStrings.Get(10332);
						break;
					case 'X':
						text += ProtectedStrings.Get(10338);
						break;
					case 'T':
						text += ProtectedStrings.Get(10344);
						break;
					case 'n':
						text += ProtectedStrings.Get(10350);
						break;
					case '4':
						text += ProtectedStrings.Get(10356);
						break;
					case 'D':
						text += ProtectedStrings.Get(10362);
						break;
					case 'm':
						text += ProtectedStrings.Get(10368);
						break;
					case '7':
						text += ProtectedStrings.Get(10374);
						break;
					case 'u':
						text += ProtectedStrings.Get(10380);
						break;
					case 'M':
						text += ProtectedStrings.Get(10386);
						break;
					case '<':
						text += ProtectedStrings.Get(10392);
						break;
					case 'H':
						text += ProtectedStrings.Get(10398);
						break;
					case 'W':
						text += ProtectedStrings.Get(10404);
						break;
					case ']':
						text += ProtectedStrings.Get(10410);
						break;
					case 'C':
						text += ProtectedStrings.Get(10416);
						break;
					case '_':
						text += ProtectedStrings.Get(10422);
						break;
					case 'A':
						text += ProtectedStrings.Get(10428);
						break;
					case '[':
						text += ProtectedStrings.Get(10434);
						break;
					case 'j':
						text += ProtectedStrings.Get(10440);
						break;
					case 'E':
						text += ProtectedStrings.Get(10446);
						break;
					case 'e':
						text += ProtectedStrings.Get(10452);
						break;
					case 'v':
						text += ProtectedStrings.Get(10458);
						break;
					case '(':
						text += ProtectedStrings.Get(10464);
						break;
					case 'G':
						text += ProtectedStrings.Get(10470);
						break;
					case 'Z':
						text += ProtectedStrings.Get(10476);
						break;
					case ')':
						text += ProtectedStrings.Get(10482);
						break;
					case '#':
						text += ProtectedStrings.Get(10488);
						break;
					case '\'':
						text += ProtectedStrings.Get(10494);
						break;
					case 'p':
						text += ProtectedStrings.Get(5888);
						break;
					case '!':
						text += ProtectedStrings.Get(10500);
						break;
					case '$':
						text += ProtectedStrings.Get(10506);
						break;
					case '"':
						text += ProtectedStrings.Get(10512);
						break;
					case 'w':
						text += ProtectedStrings.Get(10518);
						break;
					case '.':
						text += ProtectedStrings.Get(10524);
						break;
					case 'P':
						text += ProtectedStrings.Get(5894);
						break;
					case 'I':
						text += ProtectedStrings.Get(10530);
						break;
					case '?':
						text += ProtectedStrings.Get(386);
						break;
					case 'F':
						text += ProtectedStrings.Get(10536);
						break;
					case 'L':
						text += ProtectedStrings.Get(10542);
						break;
					case 'l':
						text += ProtectedStrings.Get(10548);
						break;
					case '6':
						text += ProtectedStrings.Get(7168);
						break;
					case 'x':
						text += ProtectedStrings.Get(1038);
						break;
					case '+':
						text += ProtectedStrings.Get(10554);
						break;
					case '=':
						text += ProtectedStrings.Get(10560);
						break;
					case 'o':
						text += ProtectedStrings.Get(10566);
						break;
					case '%':
						text += ProtectedStrings.Get(10572);
						break;
					case 'z':
						text += ProtectedStrings.Get(140);
						break;
					case '^':
						text += ProtectedStrings.Get(10578);
						break;
					case 'V':
						text += ProtectedStrings.Get(10584);
						break;
					case ',':
						text += ProtectedStrings.Get(10590);
						break;
					case 'R':
						text += ProtectedStrings.Get(10596);
						break;
					case 'r':
						text += ProtectedStrings.Get(10602);
						break;
					case 'Q':
						text += ProtectedStrings.Get(10608);
						break;
					case '}':
						text += ProtectedStrings.Get(3850);
						break;
					case '3':
						text += ProtectedStrings.Get(576);
						break;
					case '1':
						text += ProtectedStrings.Get(10614);
						break;
					case '~':
						text += ProtectedStrings.Get(5226);
						break;
					case '|':
						text += ProtectedStrings.Get(2924);
						break;
					case 'g':
						text += ProtectedStrings.Get(3364);
						break;
					case 'S':
						text += ProtectedStrings.Get(3370);
						break;
					case 'd':
						text += ProtectedStrings.Get(146);
						break;
					case '@':
						text += ProtectedStrings.Get(152);
						break;
					case 'y':
						text += ProtectedStrings.Get(5538);
						break;
					case 't':
						text += ProtectedStrings.Get(10620);
						break;
					case '>':
						text += ProtectedStrings.Get(10626);
						break;
					case '\\':
						text += ProtectedStrings.Get(10632);
						break;
					case '9':
						text += ProtectedStrings.Get(1044);
						break;
					case ':':
						text += ProtectedStrings.Get(10638);
						break;
					case '&':
						text += ProtectedStrings.Get(10644);
						break;
					case '8':
						text += ProtectedStrings.Get(10650);
						break;
					case 'B':
						text += ProtectedStrings.Get(10656);
						break;
					case 'O':
						text += ProtectedStrings.Get(4276);
						break;
					case '*':
						text += ProtectedStrings.Get(260);
						break;
					case '{':
						text += ProtectedStrings.Get(102);
						break;
					}
				}
				// Ends table 5.
				break;
			}
			// Table 6. For example, 'a' takes key 576 and '0' takes key 10440.
			case 6:
			{
				foreach (char ch in chars)
				{
					switch (ch)
					{
					// Copies the same uncovered characters unchanged as the other tables do.
					default:
						text += ch.ToString();
						break;
					// In this table key 124 belongs to 'w' and key 8586 to 'S'.
					case 'w':
						text += ProtectedStrings.Get(124);
						break;
					case 'S':
						text += ProtectedStrings.Get(8586);
						break;
					case 'x':
						text += ProtectedStrings.Get(10236);
						break;
					case 's':
						text += ProtectedStrings.Get(10242);
						break;
					case 'h':
						text += ProtectedStrings.Get(10248);
						break;
					case 'O':
						text += ProtectedStrings.Get(10254);
						break;
					case 'I':
						text += ProtectedStrings.Get(10260);
						break;
					case '\'':
						text += ProtectedStrings.Get(10266);
						break;
					case 'U':
						text += ProtectedStrings.Get(10272);
						break;
					case '-':
						text += ProtectedStrings.Get(3940);
						break;
					case '}':
						text += ProtectedStrings.Get(10278);
						break;
					case '8':
						text += ProtectedStrings.Get(10284);
						break;
					case 'B':
						text += ProtectedStrings.Get(10290);
						break;
					case 'D':
						text += ProtectedStrings.Get(10296);
						break;
					case '{':
						text += ProtectedStrings.Get(10302);
						break;
					case '[':
						text += ProtectedStrings.Get(10308);
						break;
					case '5':
						text += ProtectedStrings.Get(10314);
						break;
					case 'K':
						text += ProtectedStrings.Get(10320);
						break;
					case 'c':
						text += ProtectedStrings.Get(10326);
						break;
					case '@':
						text += ProtectedStrings.Get(10332);
						break;
					case '1':
						text += ProtectedStrings.Get(10338);
						break;
					case 'W':
						text += ProtectedStrings.Get(10344);
						break;
					case '&':
						text += ProtectedStrings.Get(10350);
						break;
					case 'b':
						text += ProtectedStrings.Get(10356);
						break;
					case 'p':
						text += ProtectedStrings.Get(10362);
						break;
					case '!':
						text += ProtectedStrings.Get(10368);
						break;
					case 'T':
						text += ProtectedStrings.Get(10374);
						break;
					case 'Q':
						text += ProtectedStrings.Get(10380);
						break;
					case 'Z':
						text += ProtectedStrings.Get(10386);
						break;
					case 'z':
						text += ProtectedStrings.Get(10392);
						break;
					case 'm':
						text += ProtectedStrings.Get(10398);
						break;
					case '?':
						text += ProtectedStrings.Get(10404);
						break;
					case 'i':
						text += ProtectedStrings.Get(10410);
						break;
					case 'L':
						text += ProtectedStrings.Get(10416);
						break;
					case 'R':
						text += ProtectedStrings.Get(10422);
						break;
					case 'H':
						text += ProtectedStrings.Get(10428);
						break;
					case '>':
						text += ProtectedStrings.Get(10434);
						break;
					case '0':
						text += ProtectedStrings.Get(10440);
						break;
					case '_':
						text += ProtectedStrings.Get(10446);
						break;
					case '$':
						text += ProtectedStrings.Get(10452);
						break;
					case 'J':
						text += ProtectedStrings.Get(10458);
						break;
					case '"':
						text += ProtectedStrings.Get(10464);
						break;
					case '#':
						text += ProtectedStrings.Get(10470);
						break;
					case 'M':
						text += ProtectedStrings.Get(10476);
						break;
					case '.':
						text += ProtectedStrings.Get(10482);
						break;
					case 'Y':
						text += ProtectedStrings.Get(10488);
						break;
					case 'C':
						text += ProtectedStrings.Get(10494);
						break;
					case 'd':
						text += ProtectedStrings.Get(5888);
						break;
					case '~':
						text += ProtectedStrings.Get(10500);
						break;
					case 'v':
						text += ProtectedStrings.Get(10506);
						break;
					case 'V':
						text += ProtectedStrings.Get(10512);
						break;
					case 'o':
						text += ProtectedStrings.Get(10518);
						break;
					case 'u':
						text += ProtectedStrings.Get(10524);
						break;
					case '|':
						text += ProtectedStrings.Get(5894);
						break;
					case '+':
						text += ProtectedStrings.Get(10530);
						break;
					case 'g':
						text += ProtectedStrings.Get(386);
						break;
					case 'A':
						text += ProtectedStrings.Get(10536);
						break;
					case 'G':
						text += ProtectedStrings.Get(10542);
						break;
					case '^':
						text += ProtectedStrings.Get(10548);
						break;
					case 'e':
						text += ProtectedStrings.Get(7168);
						break;
					case 'P':
						text += ProtectedStrings.Get(1038);
						break;
					case '3':
						text += ProtectedStrings.Get(10554);
						break;
					case 't':
						text += ProtectedStrings.Get(10560);
						break;
					case '/':
						text += ProtectedStrings.Get(10566);
						break;
					case 'n':
						text += ProtectedStrings.Get(10572);
						break;
					case '=':
						text += ProtectedStrings.Get(140);
						break;
					case ')':
						text += ProtectedStrings.Get(10578);
						break;
					case '9':
						text += ProtectedStrings.Get(10584);
						break;
					case 'f':
						text += ProtectedStrings.Get(10590);
						break;
					case 'k':
						text += ProtectedStrings.Get(10596);
						break;
					case '6':
						text += ProtectedStrings.Get(10602);
						break;
					case 'N':
						text += ProtectedStrings.Get(10608);
						break;
					case '4':
						text += ProtectedStrings.Get(3850);
						break;
					case 'a':
						text += ProtectedStrings.Get(576);
						break;
					case 'y':
						text += ProtectedStrings.Get(10614);
						break;
					case ',':
						text += ProtectedStrings.Get(5226);
						break;
					case '%':
						text += ProtectedStrings.Get(2924);
						break;
					case 'j':
						text += ProtectedStrings.Get(3364);
						break;
					case 'E':
						text += ProtectedStrings.Get(3370);
						break;
					case '2':
						text += ProtectedStrings.Get(146);
						break;
					case '(':
						text += ProtectedStrings.Get(152);
						break;
					case ':':
						text += ProtectedStrings.Get(5538);
						break;
					case '\\':
						text += ProtectedStrings.Get(10620);
						break;
					case '7':
						text += ProtectedStrings.Get(10626);
						break;
					case 'l':
						text += ProtectedStrings.Get(10632);
						break;
					case 'r':
						text += ProtectedStrings.Get(1044);
						break;
					case '<':
						text += ProtectedStrings.Get(10638);
						break;
					case 'q':
						text += ProtectedStrings.Get(10644);
						break;
					case 'X':
						text += ProtectedStrings.Get(10650);
						break;
					case ';':
						text += ProtectedStrings.Get(10656);
						break;
					case '*':
						text += ProtectedStrings.Get(4276);
						break;
					case ']':
						text += ProtectedStrings.Get(260);
						break;
					case 'F':
						text += ProtectedStrings.Get(102);
						break;
					}
				}
				// Ends table 6.
				break;
			}
			// Table 7. For example, 'a' takes key 10236 and '0' takes key 5888.
			case 7:
			{
				foreach (char ch in chars)
				{
					switch (ch)
					{
					// Copies the same uncovered characters unchanged as the other tables do.
					default:
						text += ch.ToString();
						break;
					// In this table key 124 belongs to 'e' and key 8586 to 't'.
					case 'e':
						text += ProtectedStrings.Get(124);
						break;
					case 't':
						text += ProtectedStrings.Get(8586);
						break;
					case 'a':
						text += ProtectedStrings.Get(10236);
						break;
					case '$':
						text += ProtectedStrings.Get(10242);
						break;
					case 'W':
						text += ProtectedStrings.Get(10248);
						break;
					case 'U':
						text += ProtectedStrings.Get(10254);
						break;
					case '@':
						text += ProtectedStrings.Get(10260);
						break;
					case 'C':
						text += ProtectedStrings.Get(10266);
						break;
					case 'p':
						text += ProtectedStrings.Get(10272);
						break;
					case '/':
						text += ProtectedStrings.Get(3940);
						break;
					case 'L':
						text += ProtectedStrings.Get(10278);
						break;
					case 'm':
						text += ProtectedStrings.Get(10284);
						break;
					case 'O':
						text += ProtectedStrings.Get(10290);
						break;
					case 'V':
						text += ProtectedStrings.Get(10296);
						break;
					case 'Z':
						text += ProtectedStrings.Get(10302);
						break;
					case '.':
						text += ProtectedStrings.Get(10308);
						break;
					case 'd':
						text += ProtectedStrings.Get(10314);
						break;
					case '{':
						text += ProtectedStrings.Get(10320);
						break;
					case '&':
						text += ProtectedStrings.Get(10326);
						break;
					case 'N':
						text += ProtectedStrings.Get(10332);
						break;
					case '\'':
						text += ProtectedStrings.Get(10338);
						break;
					case '^':
						text += ProtectedStrings.Get(10344);
						break;
					case 'Q':
						text += ProtectedStrings.Get(10350);
						break;
					case '=':
						text += ProtectedStrings.Get(10356);
						break;
					case '3':
						text += ProtectedStrings.Get(10362);
						break;
					case '!':
						text += ProtectedStrings.Get(10368);
						break;
					case 'F':
						text += ProtectedStrings.Get(10374);
						break;
					case 'h':
						text += ProtectedStrings.Get(10380);
						break;
					case '#':
						text += ProtectedStrings.Get(10386);
						break;
					case 'c':
						text += ProtectedStrings.Get(10392);
						break;
					case 'z':
						text += ProtectedStrings.Get(10398);
						break;
					case 'Y':
						text += ProtectedStrings.Get(10404);
						break;
					case 'r':
						text += ProtectedStrings.Get(10410);
						break;
					case 'x':
						text += ProtectedStrings.Get(10416);
						break;
					case 'E':
						text += ProtectedStrings.Get(10422);
						break;
					case '\\':
						text += ProtectedStrings.Get(10428);
						break;
					case '"':
						text += ProtectedStrings.Get(10434);
						break;
					case 'f':
						text += ProtectedStrings.Get(10440);
						break;
					case 'q':
						text += ProtectedStrings.Get(10446);
						break;
					case 'j':
						text += ProtectedStrings.Get(10452);
						break;
					case 'D':
						text += ProtectedStrings.Get(10458);
						break;
					case 'J':
						text += ProtectedStrings.Get(10464);
						break;
					case '(':
						text += ProtectedStrings.Get(10470);
						break;
					case 'k':
						text += ProtectedStrings.Get(10476);
						break;
					case 'A':
						text += ProtectedStrings.Get(10482);
						break;
					case 'S':
						text += ProtectedStrings.Get(10488);
						break;
					case '6':
						text += ProtectedStrings.Get(10494);
						break;
					case '0':
						text += ProtectedStrings.Get(5888);
						break;
					case 'H':
						text += ProtectedStrings.Get(10500);
						break;
					case '<':
						text += ProtectedStrings.Get(10506);
						break;
					case '>':
						text += ProtectedStrings.Get(10512);
						break;
					case '2':
						text += ProtectedStrings.Get(10518);
						break;
					case '%':
						text += ProtectedStrings.Get(10524);
						break;
					case 'T':
						text += ProtectedStrings.Get(5894);
						break;
					case 'P':
						text += ProtectedStrings.Get(10530);
						break;
					case '[':
						text += ProtectedStrings.Get(386);
						break;
					case 's':
						text += ProtectedStrings.Get(10536);
						break;
					case 'G':
						text += ProtectedStrings.Get(10542);
						break;
					case '+':
						text += ProtectedStrings.Get(10548);
						break;
					case '}':
						text += ProtectedStrings.Get(7168);
						break;
					case '_':
						text += ProtectedStrings.Get(1038);
						break;
					case ':':
						text += ProtectedStrings.Get(10554);
						break;
					case 'w':
						text += ProtectedStrings.Get(10560);
						break;
					case '*':
						text += ProtectedStrings.Get(10566);
						break;
					case 'K':
						text += ProtectedStrings.Get(10572);
						break;
					case '?':
						text += ProtectedStrings.Get(140);
						break;
					case 'M':
						text += ProtectedStrings.Get(10578);
						break;
					case 'b':
						text += ProtectedStrings.Get(10584);
						break;
					case 'I':
						text += ProtectedStrings.Get(10590);
						break;
					case '8':
						text += ProtectedStrings.Get(10596);
						break;
					case '7':
						text += ProtectedStrings.Get(10602);
						break;
					case '~':
						text += ProtectedStrings.Get(10608);
						break;
					case ')':
						text += ProtectedStrings.Get(3850);
						break;
					case '5':
						text += ProtectedStrings.Get(576);
						break;
					case 'g':
						text += ProtectedStrings.Get(10614);
						break;
					case '|':
						text += ProtectedStrings.Get(5226);
						break;
					case 'B':
						text += ProtectedStrings.Get(2924);
						break;
					case '4':
						text += ProtectedStrings.Get(3364);
						break;
					case 'y':
						text += ProtectedStrings.Get(3370);
						break;
					case 'v':
						text += ProtectedStrings.Get(146);
						break;
					case ']':
						text += ProtectedStrings.Get(152);
						break;
					case '-':
						text += ProtectedStrings.Get(5538);
						break;
					case 'i':
						text += ProtectedStrings.Get(10620);
						break;
					case 'o':
						text += ProtectedStrings.Get(10626);
						break;
					case 'u':
						text += ProtectedStrings.Get(10632);
						break;
					case '9':
						text += ProtectedStrings.Get(1044);
						break;
					case 'n':
						text += ProtectedStrings.Get(10638);
						break;
					case '1':
						text += ProtectedStrings.Get(10644);
						break;
					case ';':
						text += ProtectedStrings.Get(10650);
						break;
					case 'R':
						text += ProtectedStrings.Get(10656);
						break;
					case 'l':
						text += ProtectedStrings.Get(4276);
						break;
					case 'X':
						text += ProtectedStrings.Get(260);
						break;
					case ',':
						text += ProtectedStrings.Get(102);
						break;
					}
				}
				// Ends table 7.
				break;
			}
			// Table 8, the highest index handled. Any larger value returns "". For example, 'a'
			// takes key 10566 and '0' takes key 102.
			case 8:
			{
				foreach (char ch in chars)
				{
					switch (ch)
					{
					// Copies the same uncovered characters unchanged as the other tables do.
					default:
						text += ch.ToString();
						break;
					// In this table key 124 belongs to 'D' and key 8586 to '?'.
					case 'D':
						text += ProtectedStrings.Get(124);
						break;
					case '?':
						text += ProtectedStrings.Get(8586);
						break;
					case 'U':
						text += ProtectedStrings.Get(10236);
						break;
					case '<':
						text += ProtectedStrings.Get(10242);
						break;
					case '~':
						text += ProtectedStrings.Get(10248);
						break;
					case '&':
						text += ProtectedStrings.Get(10254);
						break;
					case 'n':
						text += ProtectedStrings.Get(10260);
						break;
					case '*':
						text += ProtectedStrings.Get(10266);
						break;
					case ',':
						text += ProtectedStrings.Get(10272);
						break;
					case '[':
						text += ProtectedStrings.Get(3940);
						break;
					case 'j':
						text += ProtectedStrings.Get(10278);
						break;
					case 'e':
						text += ProtectedStrings.Get(10284);
						break;
					case 'S':
						text += ProtectedStrings.Get(10290);
						break;
					case '2':
						text += ProtectedStrings.Get(10296);
						break;
					case 'I':
						text += ProtectedStrings.Get(10302);
						break;
					case 'u':
						text += ProtectedStrings.Get(10308);
						break;
					case 'o':
						text += ProtectedStrings.Get(10314);
						break;
					case '8':
						text += ProtectedStrings.Get(10320);
						break;
					case 'x':
						text += ProtectedStrings.Get(10326);
						break;
					case '(':
						text += ProtectedStrings.Get(10332);
						break;
					case 'N':
						text += ProtectedStrings.Get(10338);
						break;
					case '$':
						text += ProtectedStrings.Get(10344);
						break;
					case 'g':
						text += ProtectedStrings.Get(10350);
						break;
					case '7':
						text += ProtectedStrings.Get(10356);
						break;
					case 'W':
						text += ProtectedStrings.Get(10362);
						break;
					case 'r':
						text += ProtectedStrings.Get(10368);
						break;
					case '!':
						text += ProtectedStrings.Get(10374);
						break;
					case '_':
						text += ProtectedStrings.Get(10380);
						break;
					case '^':
						text += ProtectedStrings.Get(10386);
						break;
					case 'w':
						text += ProtectedStrings.Get(10392);
						break;
					case 'M':
						text += ProtectedStrings.Get(10398);
						break;
					case 'K':
						text += ProtectedStrings.Get(10404);
						break;
					case 'T':
						text += ProtectedStrings.Get(10410);
						break;
					case '5':
						text += ProtectedStrings.Get(10416);
						break;
					case 't':
						text += ProtectedStrings.Get(10422);
						break;
					case '|':
						text += ProtectedStrings.Get(10428);
						break;
					case 'c':
						text += ProtectedStrings.Get(10434);
						break;
					case 'F':
						text += ProtectedStrings.Get(10440);
						break;
					case 'L':
						text += ProtectedStrings.Get(10446);
						break;
					case 'Q':
						text += ProtectedStrings.Get(10452);
						break;
					case 'B':
						text += ProtectedStrings.Get(10458);
						break;
					case '"':
						text += ProtectedStrings.Get(10464);
						break;
					case 'h':
						text += ProtectedStrings.Get(10470);
						break;
					case '4':
						text += ProtectedStrings.Get(10476);
						break;
					case '%':
						text += ProtectedStrings.Get(10482);
						break;
					case 'z':
						text += ProtectedStrings.Get(10488);
						break;
					case '=':
						text += ProtectedStrings.Get(10494);
						break;
					case 'y':
						text += ProtectedStrings.Get(5888);
						break;
					case 'G':
						text += ProtectedStrings.Get(10500);
						break;
					case 'Z':
						text += ProtectedStrings.Get(10506);
						break;
					case 'P':
						text += ProtectedStrings.Get(10512);
						break;
					case '\'':
						text += ProtectedStrings.Get(10518);
						break;
					case '.':
						text += ProtectedStrings.Get(10524);
						break;
					case 'v':
						text += ProtectedStrings.Get(5894);
						break;
					case '{':
						text += ProtectedStrings.Get(10530);
						break;
					case 'E':
						text += ProtectedStrings.Get(386);
						break;
					case 'H':
						text += ProtectedStrings.Get(10536);
						break;
					case '+':
						text += ProtectedStrings.Get(10542);
						break;
					case ';':
						text += ProtectedStrings.Get(10548);
						break;
					case 'A':
						text += ProtectedStrings.Get(7168);
						break;
					case '-':
						text += ProtectedStrings.Get(1038);
						break;
					case '}':
						text += ProtectedStrings.Get(10554);
						break;
					case 'J':
						text += ProtectedStrings.Get(10560);
						break;
					case 'a':
						text += ProtectedStrings.Get(10566);
						break;
					case '6':
						text += ProtectedStrings.Get(10572);
						break;
					case 'R':
						text += ProtectedStrings.Get(140);
						break;
					case 'Y':
						text += ProtectedStrings.Get(10578);
						break;
					case '3':
						text += ProtectedStrings.Get(10584);
						break;
					case ':':
						text += ProtectedStrings.Get(10590);
						break;
					case 'd':
						text += ProtectedStrings.Get(10596);
						break;
					case '>':
						text += ProtectedStrings.Get(10602);
						break;
					case 'm':
						text += ProtectedStrings.Get(10608);
						break;
					case ']':
						text += ProtectedStrings.Get(3850);
						break;
					case 'X':
						text += ProtectedStrings.Get(576);
						break;
					case '@':
						text += ProtectedStrings.Get(10614);
						break;
					case 'k':
						text += ProtectedStrings.Get(5226);
						break;
					case 'C':
						text += ProtectedStrings.Get(2924);
						break;
					case 's':
						text += ProtectedStrings.Get(3364);
						break;
					case ')':
						text += ProtectedStrings.Get(3370);
						break;
					case '\\':
						text += ProtectedStrings.Get(146);
						break;
					case 'O':
						text += ProtectedStrings.Get(152);
						break;
					case 'i':
						text += ProtectedStrings.Get(5538);
						break;
					case '/':
						text += ProtectedStrings.Get(10620);
						break;
					case 'l':
						text += ProtectedStrings.Get(10626);
						break;
					case 'p':
						text += ProtectedStrings.Get(10632);
						break;
					case 'q':
						text += ProtectedStrings.Get(1044);
						break;
					case 'b':
						text += ProtectedStrings.Get(10638);
						break;
					case 'f':
						text += ProtectedStrings.Get(10644);
						break;
					case '1':
						text += ProtectedStrings.Get(10650);
						break;
					case '9':
						text += ProtectedStrings.Get(10656);
						break;
					case 'V':
						text += ProtectedStrings.Get(4276);
						break;
					case '#':
						text += ProtectedStrings.Get(260);
						break;
					case '0':
						text += ProtectedStrings.Get(102);
						break;
					}
				}
				// Ends table 8, the last one.
				break;
			}
			}
			// The result is exactly as long as the input when no character has a case, for example
			// "   " or "```". Otherwise its length depends on the lengths of the strings the keys
			// return.
			return text;
		}
	}
}
