// Namespaces that Bill_Check_Activity.SaveAndGoodsList/.Change_Fill_D_Ctrl/.DeleteRows.cs name in using directives only (no type of them is used):
// Android.Transitions (Android's transition API), Lib.JavaBadgeViews (a badge view binding) and Chen.Keypad
// (a keypad library). Declaring them lets those directives resolve; nothing of the libraries is stood in for.
namespace Android.Transitions { }
namespace Lib.JavaBadgeViews { }
namespace Chen.Keypad { }
