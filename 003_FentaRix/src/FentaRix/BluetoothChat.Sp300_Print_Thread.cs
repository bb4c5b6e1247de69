/*
 * Prints a receipt on an SP300 Bluetooth printer a given number of times, with sleeps that give
 * the printer time to keep up. Sp300_Print_Thread resets the printer and sets the title size. It
 * prints the optional bill name and titles, switches to the data size, then sends PrintStr, the
 * goods lines and Str2. After each send it waits for a delay that Sp300_Print_Interval_Time
 * derives from the text's newlines and length. Layout switches come from
 * Global_Variables.Struct_Print_Data. After every copy has printed it invokes Print_AfterRun and
 * shows a completion message; an exception anywhere in the loop shows a print error instead.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;
using Java.Util;
using Java.Text;
using Java.Math;
using FentaRix;

namespace FentaRix
{
    public partial class BluetoothChat 
    {

        /// <summary>
        /// 打印小票
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void Sp300_Print_Thread(Context context, string Print_BillName, int Print_Count, string PrintStr, string Str2, List<string> Str_Goods)
        {
            try
            {
                // Each pass prints one full copy; a Print_Count of zero or less prints nothing but
                // still fires Print_AfterRun and the completion message.
                for (int i = 0; i < Print_Count; i++)
                {
                    // The 500 ms pause comes only between copies, never before the first.
                    if (i > 0)
                    {
                        Java.Lang.Thread.Sleep(500);
                    }

                    // The printer is reset before every copy and given 400 ms before any size
                    // command or text is sent.
                    ESC_PrinterReset();
                    Java.Lang.Thread.Sleep(400);
                    // The fallback of 2 is used only if converting TitleSize throws, and
                    // SP300_StrVHU is called only when TitleSize is nonzero; the byte cast keeps
                    // just the low eight bits of larger values.
                    int TableSize = 2;
                    if (Global_Variables.Struct_Print_Data.TitleSize != 0)
                    {
                        try
                        {
                            TableSize = Convert.ToInt32(Global_Variables.Struct_Print_Data.TitleSize);
                        }
                        catch
                        {
                        }
                        SP300_StrVHU((byte)TableSize);
                    }

                    Java.Lang.String DrawString = new Java.Lang.String("");
                    if (Global_Variables.Struct_Print_Data.IsPrint_BillName)
                    {
                        DrawString = new Java.Lang.String(Print_BillName.Trim() + "\n");
                        DrawText(DrawString);
                        Java.Lang.Thread.Sleep(400);
                    }
                    if (Global_Variables.Struct_Print_Data.Title1 != "")      //标题
                    {
                        DrawString = new Java.Lang.String(Global_Variables.Struct_Print_Data.Title1 + "\n");
                        DrawText(DrawString);
                        Java.Lang.Thread.Sleep(400);
                    }
                    if (Global_Variables.Struct_Print_Data.Title2 != "")      //标题
                    {
                        DrawString = new Java.Lang.String(Global_Variables.Struct_Print_Data.Title2 + "\n");
                        DrawText(DrawString);
                        Java.Lang.Thread.Sleep(400);
                    }
                    // The data section repeats the size step with a fallback of 1, taken from
                    // DataSize.
                    TableSize = 1;
                    if (Global_Variables.Struct_Print_Data.DataSize != 0)
                    {
                        try
                        {
                            TableSize = Convert.ToInt32(Global_Variables.Struct_Print_Data.DataSize);
                        }
                        catch
                        {
                        }
                        SP300_StrVHU((byte)TableSize);
                    }
                    Java.Lang.Thread.Sleep(400);
                    // A single goods line is sent together with PrintStr and Str2; an empty list
                    // throws on index 0 and ends in the Print Error message.
                    if (Str_Goods.Count == 1)
                    {
                        DrawString = new Java.Lang.String(PrintStr + Str_Goods[0] + Str2);
                        DrawText(DrawString);

                        int PrintTimeCount = Sp300_Print_Interval_Time(PrintStr + Str_Goods[0] + Str2);
                        // Sleeping in 10 ms steps rounds the wait up to a multiple of 10, so 45
                        // gives sleeps at 0, 10, 20, 30 and 40, about 50 ms.
                        for (int j = 0; j < PrintTimeCount; j += 10)
                        {
                            Java.Lang.Thread.Sleep(10);
                        }
                    }
                    else
                    {
                        DrawString = new Java.Lang.String(PrintStr + Str_Goods[0]);
                        DrawText(DrawString);

                        int PrintTimeCount = Sp300_Print_Interval_Time(PrintStr + Str_Goods[0]);
                        for (int j = 0; j < PrintTimeCount; j += 10)
                        {
                            Java.Lang.Thread.Sleep(10);
                        }
                        // With several lines, PrintStr rides with the first, middle lines go alone
                        // and Str2 is appended to the last, each followed by its own wait.
                        for (int j = 1; j < Str_Goods.Count; j++)
                        {
                            if (j == Str_Goods.Count - 1)
                            {
                                DrawString = new Java.Lang.String(Str_Goods[j] + Str2);
                                DrawText(DrawString);

                                PrintTimeCount = Sp300_Print_Interval_Time(Str_Goods[j] + Str2);
                                for (int z = 0; z < PrintTimeCount; z += 10)
                                {
                                    Java.Lang.Thread.Sleep(10);
                                }
                            }
                            else
                            {
                                DrawString = new Java.Lang.String(Str_Goods[j]);
                                DrawText(DrawString);

                                PrintTimeCount = Sp300_Print_Interval_Time(Str_Goods[j]);
                                for (int z = 0; z < PrintTimeCount; z += 10)
                                {
                                    Java.Lang.Thread.Sleep(10);
                                }
                            }
                        }
                    }
                    Java.Lang.Thread.Sleep(400);
                    //后空3行
                    if (Global_Variables.CommonVariable.IsPrint_Ending3)
                    {
                        // When IsPrint_Ending3 is set, PaperSkip_Other(5) feeds blank paper after
                        // the copy.
                        PaperSkip_Other(5);
                    }
                    Java.Lang.Thread.Sleep(600);
                }

                // Reached only after every copy finished without an exception; the handler
                // receives null sender and arguments.
                Print_AfterRun?.Invoke(null, null);
                Global_Variables.FunctionSet.MessgeError(null, null, "The print is complete", "", "Done", false);
            }
            catch
            {
                Global_Variables.FunctionSet.MessgeError(context, null, "Print Error", "", "", true);
            }
        }


        /// <summary>
        /// 根据需要打印出的字处理时间
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public int Sp300_Print_Interval_Time(string PrintValue)
        {
            int PrintTimeCount = 0;
            // Newlines are counted because each one adds far more print time than a character.
            int Count = Regex.Matches(PrintValue, "\n").Count;

            // For "ab\ncd\n" there are 2 newlines and 6 characters, so 2*200 + 6*4 = 424; newlines
            // also count toward the length.
            PrintTimeCount = Count * 200 + PrintValue.Length * 4;

            return PrintTimeCount;
        }
    }
}
