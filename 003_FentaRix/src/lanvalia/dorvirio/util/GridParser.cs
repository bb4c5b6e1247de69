/*
 * Builds a GridReport tree from a text layout file. GridTextParser cuts the file into
 * brace-delimited tokens, and parse classifies each one with GridItemType.valueOfHeader.
 * processAnd then applies it to a stack whose bottom is the report and whose top is the item being
 * filled. Opening tokens create an item, attach it to the current top and push it; property tokens
 * set values on the top; End tokens pop. Item lists reach their owner only when they close, and
 * Border blocks are skipped through a static flag shared by every parser instance.
 */
using System;
using System.Collections.Generic;

using lanvalia.dorvirio.tag;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.control;
using lanvalia.dorvirio.define;

namespace lanvalia.dorvirio.util
{
    public class GridParser : Disposable
    {
        private bool mDisposed = false;
        private GridTextParser mReader;

        public GridParser(string s) : base()
        {
            this.mDisposed = false;

            mReader = new GridTextParser (s);
        }

        public virtual void  dispose()
        {			
            if (mDisposed)
                return;
			
            mReader.dispose ();
            mReader = null;
			
            mDisposed = true;
        }

        /// <summary>
        /// Set by a Border token, which pushes nothing; the next End then clears the flag instead
        /// of popping. Because it is static, it is shared across all parsers.
        /// </summary>
        private static bool errProcess;

        /// <summary>
        /// Maps a control type, named by a Type property inside a Control list, to a new control
        /// object. Unknown types give null, so nothing is pushed.
        /// </summary>
        private static BaseGridItem processError(GridControlType b)
        {
            if (b == GridControlType.StaticBox)
            {
                return new GridStaticBox ();
            }
            if (b == GridControlType.FieldBox)
            {
                return new GridFieldBox ();
            }
            if (b == GridControlType.MemoBox)
            {
                return new GridMemoBox ();
            }
            if (b == GridControlType.Barcode)
            {
                return new GridBarcode ();
            }
            if (b == GridControlType.SystemVarBox)
            {
                return new GridSystemVarBox ();
            }
            if (b == GridControlType.PictureBox)
            {
                return new GridPictureBox ();
            }
            if (b == GridControlType.SummaryBox)
            {
                return new GridSummaryBox ();
            }

            return null;
        }

        /// <summary>
        /// Creates the element for an Item token from the enclosing list's ListType name; for
        /// example, a list of type Column yields a new GridColumn. When the top is not a list, or
        /// the list type has no case here (such as Control, whose element comes later from its Type
        /// property), it returns null and nothing is pushed.
        /// </summary>
        private static BaseGridItem processError(BaseGridItem b)
        {
            if (b == null || b.Type != GridItemType.Items) 
            {
                return null;
            }
				
            GridItemList nextB = (GridItemList)b;
            String typeString = nextB.ListType.ToString();

            switch (typeString) {
            case "ColumnContentCell":
                {
                    return new GridColumnContentCell();
                }
            case "Field":
                {
                    return new GridField();
                }
            case "Column":
                {
                    return new GridColumn();
                }
            case "ColumnTitleCell":
                {
                    return new GridColumnTitleCell();
                }
            case "Parameter":
                {
                    return new GridParameter();
                }
            case "Section":
                {
                    return new GridSection();
                }
            case "ReportHeader":
                {
                    return new GridReportHeader();
                }
            case "ReportFooter":
                {
                    return new GridReportFooter();
                }
            }

            return null;
        }

        /// <summary>
        /// Applies one token to the stack: it creates and pushes an item for opening tokens, passes
        /// property tokens to the top item and pops on End.
        /// </summary>
        private static void processAnd(String codeText, GridItemType type, Stack<BaseGridItem> stack)
        {
            BaseGridItem topItem = stack.Count == 0 ? null : stack.Peek ();

            // Only a Report may open on an empty stack; any other token with nothing on the stack
            // throws.
            if (topItem == null && type != GridItemType.Report)
            {
                throw new Exception ("format err");
            }
			
            BaseGridItem item = null;
			
            switch (type.InnerEnumValue())
            {
            case GridItemType.InnerEnum.Report:
                {
                    item = new GridReport();
                    break;
                }

            case GridItemType.InnerEnum.Printer:
                {
                    item = new GridPrinter();
                    break;
                }

            case GridItemType.InnerEnum.DetailGrid:
                {
                    item = new GridDetailGrid();
                    break;
                }

            case GridItemType.InnerEnum.RecordSet:
                {
                    item = new GridRecordSet();
                    break;
                }

            case GridItemType.InnerEnum.ColumnContent:
                {
                    item = new GridColumnContent();
                    break;
                }

            case GridItemType.InnerEnum.ColumnContentCell:
                {
                    item = new GridColumnContentCell();
                    break;
                }

            case GridItemType.InnerEnum.ColumnTitle:
                {
                    item = new GridColumnTitle();
                    break;
                }

            case GridItemType.InnerEnum.Border:
                {
                    // Border creates no item, and the flag makes its End skip the pop.
                    errProcess = true;
				
                    break;
                }

            case GridItemType.InnerEnum.Font:
                {
                    item = new GridFont();
                    break;
                }

            case GridItemType.InnerEnum.Items:
                {
                    // The list's element type comes from the token text. The list is pushed but,
                    // unlike other items, is not attached to its owner until it closes.
                    item = new GridItemList(GridItemType.valueOfHeaderForItems (codeText));
                    break;
                }

            case GridItemType.InnerEnum.Item:
                {
                    item = processError(topItem);

                    break;
                }
            case GridItemType.InnerEnum.ReportHeader:
                {
                    item = new GridReportHeader();
                    break;
                }

            case GridItemType.InnerEnum.ReportFooter:
                {
                    item = new GridReportFooter();
                    break;
                }

            case GridItemType.InnerEnum.Property:
                {
                    // Tokens have the form key=value, and an extra '=' splits further so only the
                    // text before it is passed. The call is wrapped because a token without '='
                    // has no pp[1] and throws; that exception and any from setValue are swallowed.
                    String[] pp = codeText.Split('=');
				
                    try
                    {
                        topItem.setValue(pp[0], pp[1]);
                    }
                    catch (Exception)
                    {
                    }

                    // A Type property can also create a child. Inside a Control list it builds the
                    // control named by the value; inside a Section it builds a report header or
                    // footer. Either is then pushed and attached to the top like any opened item,
                    // so a later End pops it.
                    if (pp[0].Equals("Type") && topItem.Type == GridItemType.Items)
                    {
                        item = null;
					
                        GridItemList itemList = (GridItemList)topItem;
					
                        if (itemList.ListType == GridItemType.Control)
                        {
                            item = processError(GridControlType.valueOfString(pp[1]));
                        }
                    }
                    else if (pp[0].Equals("Type"))
                    {
                        item = null;
					
                        if (topItem.Type == GridItemType.Section)
                        {
                            item = processError(GridItemType.valueOfSectionType(pp[1]));
                        }
                    }
				
                    break;
                }
            }
			
            if (item != null)
            {
                stack.Push(item);
            }
			
            if (topItem != null)
            {
                // Items lists are pushed but skipped here; they reach their owner when their End
                // is handled below.
                if (item != null && item.Type != GridItemType.Items)
                {
                    topItem.Item = item;
                }
            }
			
            BaseGridItem tmpKeyItem = null;
			
            // End pops the top, unless the last opening token was a Border, which pushed nothing.
            if (type == GridItemType.End)
            {
                if (!errProcess)
                {
                    tmpKeyItem = stack.Pop();
                }
                else
                {
                    tmpKeyItem = null;
				
                    errProcess = false;
                }
            }
			
            if (tmpKeyItem != null)
            {
                // A closed Report is pushed back so it stays as the root for parse to return.
                if (tmpKeyItem.Type == GridItemType.Report)
                {
                    stack.Push(tmpKeyItem);
                }
			
                // A closed list goes to the new top's Item setter, which must copy what it needs
                // because the list is disposed right after. Example: for Report, Items(Column),
                // Item, End, End, the GridColumn is popped first, then the list is popped and
                // given to the report.
                if (tmpKeyItem.Type == GridItemType.Items)
                {
                    stack.Peek().Item = tmpKeyItem;
					
                    tmpKeyItem.dispose ();
                }
            }
        }

        /// <summary>
        /// Maps a Section's Type value to a new report header or footer; other section types give
        /// null.
        /// </summary>
        private static BaseGridItem processError(GridItemType b)
        {
            if (b == GridItemType.ReportHeader)
            {
                return new GridReportHeader ();
            }
            else if (b == GridItemType.ReportFooter)
            {
                return new GridReportFooter ();
            }

            return null;
        }
        /// <summary>
        /// Reads the file in chunks and, after each chunk, drains every complete token from the
        /// buffer; a token cut at a chunk edge stays buffered until its "}" arrives. At the end
        /// only the root report may remain; otherwise the stack is cleared and "format err" is
        /// thrown. The reader is not disposed here; dispose does that.
        /// </summary>
        public virtual GridReport parse()
        {
            mReader.openFile();

            Stack<BaseGridItem> stack = new Stack<BaseGridItem>();

            while (mReader.nextRead())
            {                
                String s = mReader.parseBuilder();

                while (s != null)
                {
                    processAnd(s, GridItemType.valueOfHeader(s), stack);
				
                    s = mReader.parseBuilder();
                }
            }

            if (stack.Count != 1)
            {
                stack.Clear ();

                throw new Exception("format err");
            }
			
            return (GridReport)stack.Pop ();
        }
		
    }
}
