using System;
using Android.App;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// The printer choice of PrintWithPrinterSelect (.40.cs): the bill to print and the printers
        /// picked so far. Printing is the same PC print the save flow does, so it goes through
        /// PrintConfirmState/PrintPcState of .46.cs (no new order number on this path).
        /// </summary>
        private sealed class PrintSelectionState
        {
            public Bill_SN_Check_Activity Activity;
            public string SeedID;
            public string PC_Number_List;
            public bool[] ListSelect;

            internal PrintConfirmState ToConfirmState()
            {
                PrintPcState pcState = new PrintPcState();
                pcState.Activity = Activity;
                pcState.SeedID = SeedID;
                pcState.NewOrder = "";
                PrintConfirmState confirm = new PrintConfirmState();
                confirm.Owner = pcState;
                confirm.ListSelect = ListSelect;
                confirm.PC_Number_List = PC_Number_List;
                return confirm;
            }

            /// <summary>Prints on the printers selected in the settings.</summary>
            internal void PrintSelectedSn(object sender, EventArgs e)
            {
                ToConfirmState().OnPrintConfirmed(sender, e);
            }
        }

        /// <summary>The printer list dialog of PrintWithPrinterSelect.</summary>
        private sealed class ShowListPrintState
        {
            public FentaRix.User_Dialog ShowList_P;
            public PrintSelectionState Selection;

            /// <summary>Prints on the printers checked in the list.</summary>
            internal void PrintCheckedSn(object sender, EventArgs e)
            {
                PrintListState listState = new PrintListState();
                listState.ShowList_P = ShowList_P;
                listState.Selection = Selection.ToConfirmState();
                listState.OnPrinterChecked(sender, e);
            }
        }
    }
}
