/*
 * Turns a shortcut's display name and group number into an Android drawable resource id for its
 * icon. isType picks one of four name tables (0, the table shared by 1 and 2, 4, and 5), while
 * group 3 ignores the name. Each table compares _Name against texts fetched from
 * EncodedStrings.Get, the first match wins, and every table ends in its own default icon. Only a 0
 * left over after the switch is offered to the static ImageIndexProvider hook, through a ref
 * argument that the hook may overwrite. The method body keeps no state between calls.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Graphics;
using Android.Database;
namespace XH_Bill
{
    public partial class User_ChangeClass
    {

        /// <summary>
        /// Keeps the JIT from inlining this method, so it always runs as its own call frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        /// <summary>
        /// 取出快捷键对应的图标索引
        /// </summary>
        /// <param name="_Name"></param>
        /// <param name="isType">1-表示单据 -  2-库报表-  3-销售报表  - 4-管理 5-系统 6-中控</param>
        /// <returns></returns>
        public static int GetImageIndex(string _Name, int isType = 0)
        {
            // 0 means "no icon chosen yet". Generated Android resource ids are never 0, so 0 is
            // the signal the fallback at the end checks for.
            int _UserImages = 0;
            // Each group's table is matched separately. The same entry name can map to different
            // icons in different groups, such as the barcode discount entry in groups 0 and 5. An
            // edit to one group does not carry over to the others.
            switch (isType)
            {
                // isType defaults to 0, so a caller that passes only the name is served by this
                // shortcut table.
                case 0:
                    // Each case is a type pattern with a guard, so the guards run top to bottom
                    // and the first match wins. Each guard calls EncodedStrings.Get. A name near
                    // the end of the table costs one lookup per earlier case. If two keys decode
                    // to the same text, only the earlier case can ever match. A null _Name fails
                    // the "string _" pattern and lands in default.
                    switch (_Name)
                    {
                        // The comparison is C# string ==, which is ordinal and case-sensitive. A
                        // name with different letter case, an extra space or one extra character
                        // matches no entry here and falls through to the default icon.
                        case string _ when _Name == EncodedStrings.Get(20518):
                            _UserImages = Resource.Drawable.BarcodePay;//条码优惠设置
                            break;
                        // Key 77456 is listed only in this table. Under isType 5 the same name
                        // misses every case and gets that table's default instead.
                        case string _ when _Name == EncodedStrings.Get(77456):
                            _UserImages = Resource.Drawable.MainAdd_Bng;//进货入库
                            break;
                        // Stacked labels can share one body because each pattern uses the discard
                        // _ and binds no variable. A variable named in one of these labels would
                        // not be definitely assigned in the shared body, so it could not be read
                        // there.
                        case string _ when _Name == EncodedStrings.Get(77472):
                        case string _ when _Name == EncodedStrings.Get(77480):
                        case string _ when _Name == EncodedStrings.Get(77490):
                        case string _ when _Name == EncodedStrings.Get(77504):
                        case string _ when _Name == EncodedStrings.Get(77516):
                        case string _ when _Name == EncodedStrings.Get(77530):
                        case string _ when _Name == EncodedStrings.Get(77542):
                        case string _ when _Name == EncodedStrings.Get(77556):
                        case string _ when _Name == EncodedStrings.Get(77568):
                        case string _ when _Name == EncodedStrings.Get(77580):
                            // This group repeats, key for key, the stock-count list in the
                            // document table below. The two should be kept in step.
                            _UserImages = Resource.Drawable.PD;//盘点暂存
                            // Worked trace: GetImageIndex(name, 0), with name equal to
                            // EncodedStrings.Get(77530), fails the guards for 20518, 77456, 77472,
                            // 77480, 77490, 77504 and 77516. It matches on 77530 and returns
                            // Resource.Drawable.PD without asking the provider.
                            break;
                        // The two keys share P666, and group 5 lists the same pair with the same
                        // icon, so a change to this icon has to be made in both tables.
                        case string _ when _Name == EncodedStrings.Get(8288):
                        case string _ when _Name == EncodedStrings.Get(8276):
                            _UserImages = Resource.Drawable.P666;//工具
                            break;
                        // Group 5 also maps key 8190 to Log, so this entry has a twin in that
                        // table.
                        case string _ when _Name == EncodedStrings.Get(8190):
                            _UserImages = Resource.Drawable.Log;//操作记录
                            break;                        
                        // In this table both 72802 and 8202 give WX. Group 5 lists only 8202, so
                        // under isType 5 the name for 72802 misses every case and gets VerSionUp,
                        // that table's default.
                        case string _ when _Name == EncodedStrings.Get(72802):
                        case string _ when _Name == EncodedStrings.Get(8202):
                            _UserImages = Resource.Drawable.WX;//微信二维码设置
                            break;
                        // The same five keys map to Trial in group 5 as well, in the same order.
                        case string _ when _Name == EncodedStrings.Get(8264):
                        case string _ when _Name == EncodedStrings.Get(77594):
                        case string _ when _Name == EncodedStrings.Get(77606):
                        case string _ when _Name == EncodedStrings.Get(77618):
                        case string _ when _Name == EncodedStrings.Get(77630):
                            _UserImages = Resource.Drawable.Trial;//试用授权
                            break;                    
                        
                        // Six keys share OpenImage, and group 5 holds the same list. A key added
                        // to one list but not the other gives different icons depending on the
                        // group.
                        case string _ when _Name == EncodedStrings.Get(8674):
                        case string _ when _Name == EncodedStrings.Get(8686):
                        case string _ when _Name == EncodedStrings.Get(8698):
                        case string _ when _Name == EncodedStrings.Get(8710):
                        case string _ when _Name == EncodedStrings.Get(8722):
                        case string _ when _Name == EncodedStrings.Get(8252):
                            _UserImages = Resource.Drawable.OpenImage;// 显示图片
                            break;
                        // Key 77642 appears only here. Under isType 5 the same name gets
                        // VerSionUp, and under isType 1, 2 or 4 it gets that table's default.
                        case string _ when _Name == EncodedStrings.Get(77642):
                            _UserImages = Resource.Drawable.LeftImage;// 显示图片左右逆转
                            break;
                        case string _ when _Name == EncodedStrings.Get(8746):
                            _UserImages = Resource.Drawable.BlueTooth;//蓝牙打印
                            break;
                        // 8094 is matched in group 5 with the same ExitSystem icon. 8106, on the
                        // next case, is not, so ReturnMain can come only from this table.
                        case string _ when _Name == EncodedStrings.Get(8094):
                            _UserImages = Resource.Drawable.ExitSystem;//退出系统
                            break;
                        case string _ when _Name == EncodedStrings.Get(8106):
                            _UserImages = Resource.Drawable.ReturnMain;//返回主页
                            break;
                        case string _ when _Name == EncodedStrings.Get(8312):
                            _UserImages = Resource.Drawable.SystemSetM;//系统参数
                            break;
                        // The entries for 8118, 8130, 8142, 32708 and 8614 have no counterpart in
                        // group 5, so under isType 5 those names fall to VerSionUp.
                        case string _ when _Name == EncodedStrings.Get(8118):
                            _UserImages = Resource.Drawable.Bill;//关联单据
                            break;
                        case string _ when _Name == EncodedStrings.Get(8130):
                        case string _ when _Name == EncodedStrings.Get(8142):
                            _UserImages = Resource.Drawable.CheckBill;//更改单据
                            break;
                        case string _ when _Name == EncodedStrings.Get(32708):
                        case string _ when _Name == EncodedStrings.Get(8614):
                            _UserImages = Resource.Drawable.SelectGoods;//商品查询
                            break;
                        case string _ when _Name == EncodedStrings.Get(8758):
                            _UserImages = Resource.Drawable.BarCodeIn;//补打条码
                            break;
                        // 32912 and 8216 share SystemDiff, and group 5 repeats the pair unchanged.
                        case string _ when _Name == EncodedStrings.Get(32912):
                        case string _ when _Name == EncodedStrings.Get(8216):
                            _UserImages = Resource.Drawable.SystemDiff;//校正中心
                            break;
                        case string _ when _Name == EncodedStrings.Get(8892):
                            _UserImages = Resource.Drawable.State;//数据状态
                            break;
                        case string _ when _Name == EncodedStrings.Get(8070):
                            _UserImages = Resource.Drawable.DataUpDown;//数据上传下载
                            break;
                        case string _ when _Name == EncodedStrings.Get(8626):
                            _UserImages = Resource.Drawable.PrintSet;//打印-参数设置
                            break;
                        case string _ when _Name == EncodedStrings.Get(8638):
                            _UserImages = Resource.Drawable.PrintCSS;//打印机自检
                            break;
                        // Three separate case groups in this table give PD: the ten-key list
                        // above, this pair, and the 8240/8228 pair. The ids are identical, so a
                        // change to the stock-count icon has to touch all three.
                        case string _ when _Name == EncodedStrings.Get(77654):
                        case string _ when _Name == EncodedStrings.Get(8166):
                            _UserImages = Resource.Drawable.PD;//盘点
                            break;
                        // Png9 is also group 4's default icon, and group 5 gives this same pair
                        // Png9.
                        case string _ when _Name == EncodedStrings.Get(77666):
                        case string _ when _Name == EncodedStrings.Get(8178):
                            _UserImages = Resource.Drawable.Png9;//暂存盘点
                            break;
                        // Key 8734 gives ALLBill in both this table and group 5.
                        case string _ when _Name == EncodedStrings.Get(8734):
                            _UserImages = Resource.Drawable.ALLBill;//查询全部单据
                            break;
                        case string _ when _Name == EncodedStrings.Get(8240):
                        case string _ when _Name == EncodedStrings.Get(8228):
                            _UserImages = Resource.Drawable.PD;//重复盘点
                            break;
                        // 8028 and 77678 share AAA here and in group 5.
                        case string _ when _Name == EncodedStrings.Get(8028):
                        case string _ when _Name == EncodedStrings.Get(77678):
                            _UserImages = Resource.Drawable.AAA;//自动打印
                            break;
                        // 8602 maps to Png4 here and in group 5.
                        case string _ when _Name == EncodedStrings.Get(8602):
                            _UserImages = Resource.Drawable.Png4;//标签打印机代码填写
                            break;
                        // Under isType 5, 77690 and 72786 are not listed at all, so those names
                        // get VerSionUp there rather than DataUpDown.
                        case string _ when _Name == EncodedStrings.Get(77690):
                        case string _ when _Name == EncodedStrings.Get(72786):
                        case string _ when _Name == EncodedStrings.Get(77702):
                        case string _ when _Name == EncodedStrings.Get(77714):
                        case string _ when _Name == EncodedStrings.Get(8662):
                        case string _ when _Name == EncodedStrings.Get(8040):
                        case string _ when _Name == EncodedStrings.Get(8054):
                            // This group and the next both give DataUpDown. They are kept as
                            // separate cases, but they do not differ in result.
                            _UserImages = Resource.Drawable.DataUpDown;//数据下载1
                            break;
                        // 77726 and 77738 also give DataUpDown under isType 5.
                        case string _ when _Name == EncodedStrings.Get(77726):
                        case string _ when _Name == EncodedStrings.Get(77738):
                        case string _ when _Name == EncodedStrings.Get(8300):
                            _UserImages = Resource.Drawable.DataUpDown;//数据下载1
                            break;
                        // UserSet is given by 77750 and 8650 in this table and in group 5. The
                        // trailing label reads like the default's, but the drawable is UserSet,
                        // not Other.
                        case string _ when _Name == EncodedStrings.Get(77750):
                        case string _ when _Name == EncodedStrings.Get(8650):
                            _UserImages = Resource.Drawable.UserSet;//默认图片
                            break;
                        // The same pair gives VerSionUp in group 5.
                        case string _ when _Name == EncodedStrings.Get(8324):
                        case string _ when _Name == EncodedStrings.Get(77762):
                            _UserImages = Resource.Drawable.VerSionUp;//程序升级
                            break;
                        // The order of labels within one shared body has no effect on the result,
                        // as with 8832 before 8820 here. Only the order of case groups matters,
                        // and only when two keys yield equal text.
                        case string _ when _Name == EncodedStrings.Get(8806):
                        case string _ when _Name == EncodedStrings.Get(8832):
                        case string _ when _Name == EncodedStrings.Get(8820):
                            _UserImages = Resource.Drawable.GPS;//定位采集
                            break;
                        // 8868 and 8880 share Png14, as they do in group 5.
                        case string _ when _Name == EncodedStrings.Get(8868):
                        case string _ when _Name == EncodedStrings.Get(8880):
                            _UserImages = Resource.Drawable.Png14;//接收服务端推送
                            break;
                        // Every unmatched shortcut gets the generic icon. This group therefore
                        // never returns 0 and never reaches ImageIndexProvider.
                        default:
                            // No listed key in this table maps to Other. So for isType 0, a result
                            // equal to Resource.Drawable.Other means the name matched nothing.
                            _UserImages = Resource.Drawable.Other;//默认图片
                            break;
                    }
                    // Leaves the outer switch with a nonzero id, so the provider check after the
                    // switch does nothing for isType 0.
                    break;
                // Groups 1 and 2 share this table. Every assignment here chooses by isType: 1 gets
                // the plain icon and 2 gets the "_Check" icon.
                case 1:   //1-表示单据 
                case 2:
                    // A null _Name passes no guard, so it lands in this table's default and gets
                    // Other or Other_Check depending on isType.
                    switch (_Name)
                    {
                        case string _ when _Name == EncodedStrings.Get(77774):
                            // This entry and the other single-icon entries above the
                            // price-adjustment group have a drawable only for group 1. For group 2
                            // they return 0 on purpose, which hands the choice to
                            // ImageIndexProvider.
                            _UserImages = isType == 1 ? Resource.Drawable.OtherOutIn2 : 0;//其他出入库
                            break;
                        // 77790 and 77804 both map to MechanismNot for isType 1. Like the single
                        // entries around them, they give 0 under isType 2.
                        case string _ when _Name == EncodedStrings.Get(77790):
                        case string _ when _Name == EncodedStrings.Get(77804):
                            _UserImages = isType == 1 ? Resource.Drawable.MechanismNot : 0;//网点入库
                            break;
                        // 77818 gives MechanismOutIn, a drawable separate from MechanismNot on the
                        // case above.
                        case string _ when _Name == EncodedStrings.Get(77818):
                            _UserImages = isType == 1 ? Resource.Drawable.MechanismOutIn : 0;//网点出入库
                            break;
                        case string _ when _Name == EncodedStrings.Get(77832):
                            // Unlike the cases just above, this one has a "_Check" variant, so
                            // group 2 gets an icon here and not 0.
                            _UserImages = isType == 1 ? Resource.Drawable.Other22 : Resource.Drawable.Other22_Check;//商品积分单证
                            break;
                        case string _ when _Name == EncodedStrings.Get(77842):
                            _UserImages = isType == 1 ? Resource.Drawable.Other21 : 0;//取消商品积分抵消工资
                            break;
                        case string _ when _Name == EncodedStrings.Get(77862):
                            _UserImages = isType == 1 ? Resource.Drawable.FastPD : 0;//站柜员快速盘点
                            break;
                        // Worked example: with isType 2 and the name for 77876, every earlier
                        // guard fails and the conditional yields 0. The outer break is reached,
                        // and the result then depends on ImageIndexProvider. With no provider set,
                        // the caller gets 0.
                        case string _ when _Name == EncodedStrings.Get(77876):
                            _UserImages = isType == 1 ? Resource.Drawable.ClientSettlement : 0;//客户结算单
                            break;
                        case string _ when _Name == EncodedStrings.Get(77890):
                            _UserImages = isType == 1 ? Resource.Drawable.StockCorrections : 0;//盘点调整单
                            break;
                        case string _ when _Name == EncodedStrings.Get(77904):
                            _UserImages = isType == 1 ? Resource.Drawable.SupSettlement : 0;//供应商结算单
                            break;
                        case string _ when _Name == EncodedStrings.Get(77918):
                            _UserImages = isType == 1 ? Resource.Drawable.Add_GoodsBill : 0;//新增商品向导
                            break;
                        // Worked example: isType 2 with the name for 77956 passes the earlier
                        // guards without a match, hits this group and returns
                        // AdjustmentPrice_Check. isType 1 with the same name returns
                        // AdjustmentPrice.
                        case string _ when _Name == EncodedStrings.Get(77932):
                        case string _ when _Name == EncodedStrings.Get(77942):
                        case string _ when _Name == EncodedStrings.Get(77956):
                        case string _ when _Name == EncodedStrings.Get(77970):
                            _UserImages = isType == 1 ? Resource.Drawable.AdjustmentPrice : Resource.Drawable.AdjustmentPrice_Check;//价格调整单
                            break;
                        // Five keys share MechanismOut. That drawable is separate from
                        // MechanismNot and MechanismOutIn above, even though the labels are close.
                        case string _ when _Name == EncodedStrings.Get(77982):
                        case string _ when _Name == EncodedStrings.Get(77996):
                        case string _ when _Name == EncodedStrings.Get(78008):
                        case string _ when _Name == EncodedStrings.Get(78022):
                        case string _ when _Name == EncodedStrings.Get(78036):
                            _UserImages = isType == 1 ? Resource.Drawable.MechanismOut : Resource.Drawable.MechanismOut_Check;//网点出库
                            break;
                        // RepeatPD is used only in this table. Group 0 gives its repeat
                        // stock-count keys 8240 and 8228 the plain PD, and those keys differ from
                        // the three here.
                        case string _ when _Name == EncodedStrings.Get(78050):
                        case string _ when _Name == EncodedStrings.Get(78060):
                        case string _ when _Name == EncodedStrings.Get(78074):
                            _UserImages = isType == 1 ? Resource.Drawable.RepeatPD : Resource.Drawable.RepeatPD_Check;//重复盘点
                            break;
                        case string _ when _Name == EncodedStrings.Get(78084):
                        case string _ when _Name == EncodedStrings.Get(78096):
                        case string _ when _Name == EncodedStrings.Get(78108):
                        case string _ when _Name == EncodedStrings.Get(78122):
                            _UserImages = isType == 1 ? Resource.Drawable.BayOrder : Resource.Drawable.BayOrder_Check;//购货订单
                            break;
                        // Eight keys share SaleOrder or SaleOrder_Check.
                        case string _ when _Name == EncodedStrings.Get(78136):
                        case string _ when _Name == EncodedStrings.Get(78148):
                        case string _ when _Name == EncodedStrings.Get(78162):
                        case string _ when _Name == EncodedStrings.Get(78174):
                        case string _ when _Name == EncodedStrings.Get(78188):
                        case string _ when _Name == EncodedStrings.Get(78200):
                        case string _ when _Name == EncodedStrings.Get(78214):
                        case string _ when _Name == EncodedStrings.Get(78226):
                            _UserImages = isType == 1 ? Resource.Drawable.SaleOrder : Resource.Drawable.SaleOrder_Check;//销售订单
                            break;
                        case string _ when _Name == EncodedStrings.Get(78240):
                        case string _ when _Name == EncodedStrings.Get(78252):
                        case string _ when _Name == EncodedStrings.Get(78266):
                        case string _ when _Name == EncodedStrings.Get(78276):
                        case string _ when _Name == EncodedStrings.Get(78286):
                        case string _ when _Name == EncodedStrings.Get(78300):
                        case string _ when _Name == EncodedStrings.Get(78312):
                        case string _ when _Name == EncodedStrings.Get(78324):
                        case string _ when _Name == EncodedStrings.Get(78338):
                        case string _ when _Name == EncodedStrings.Get(78350):
                        case string _ when _Name == EncodedStrings.Get(78362):
                        case string _ when _Name == EncodedStrings.Get(78374):
                        case string _ when _Name == EncodedStrings.Get(78388):
                        case string _ when _Name == EncodedStrings.Get(78402):
                            _UserImages = isType == 1 ? Resource.Drawable.Bay : Resource.Drawable.Bay_Check;//购货
                            break;
                        case string _ when _Name == EncodedStrings.Get(78414):
                        case string _ when _Name == EncodedStrings.Get(78426):
                        case string _ when _Name == EncodedStrings.Get(78440):
                        case string _ when _Name == EncodedStrings.Get(78452):
                        case string _ when _Name == EncodedStrings.Get(78466):
                        case string _ when _Name == EncodedStrings.Get(78478):
                        case string _ when _Name == EncodedStrings.Get(78492):
                        case string _ when _Name == EncodedStrings.Get(78504):
                        case string _ when _Name == EncodedStrings.Get(78518):
                        case string _ when _Name == EncodedStrings.Get(78530):
                        case string _ when _Name == EncodedStrings.Get(78544):
                        case string _ when _Name == EncodedStrings.Get(78556):
                        case string _ when _Name == EncodedStrings.Get(78570):
                        case string _ when _Name == EncodedStrings.Get(78582):
                        case string _ when _Name == EncodedStrings.Get(78594):
                        case string _ when _Name == EncodedStrings.Get(78608):
                        case string _ when _Name == EncodedStrings.Get(78618):
                        case string _ when _Name == EncodedStrings.Get(78630):
                        case string _ when _Name == EncodedStrings.Get(78644):
                            // This group holds 19 keys. Any new sales document name belongs here
                            // unless it needs its own icon.
                            _UserImages = isType == 1 ? Resource.Drawable.Sale : Resource.Drawable.Sale_Check;//销售
                            break;
                        // Seven keys give BayOut, the return counterpart of the Bay group above.
                        case string _ when _Name == EncodedStrings.Get(78654):
                        case string _ when _Name == EncodedStrings.Get(78666):
                        case string _ when _Name == EncodedStrings.Get(78680):
                        case string _ when _Name == EncodedStrings.Get(78690):
                        case string _ when _Name == EncodedStrings.Get(78702):
                        case string _ when _Name == EncodedStrings.Get(78716):
                        case string _ when _Name == EncodedStrings.Get(78730):
                            _UserImages = isType == 1 ? Resource.Drawable.BayOut : Resource.Drawable.BayOut_Check;//购货退货
                            break;
                        // Six keys give SaleOut, the return counterpart of the Sale group above.
                        case string _ when _Name == EncodedStrings.Get(78746):
                        case string _ when _Name == EncodedStrings.Get(78758):
                        case string _ when _Name == EncodedStrings.Get(78772):
                        case string _ when _Name == EncodedStrings.Get(78784):
                        case string _ when _Name == EncodedStrings.Get(78798):
                        case string _ when _Name == EncodedStrings.Get(78810):
                            _UserImages = isType == 1 ? Resource.Drawable.SaleOut : Resource.Drawable.SaleOut_Check;//销售退回
                            break;
                        // Nine keys share OutIn or OutIn_Check.
                        case string _ when _Name == EncodedStrings.Get(78824):
                        case string _ when _Name == EncodedStrings.Get(78834):
                        case string _ when _Name == EncodedStrings.Get(78844):
                        case string _ when _Name == EncodedStrings.Get(78858):
                        case string _ when _Name == EncodedStrings.Get(78870):
                        case string _ when _Name == EncodedStrings.Get(78884):
                        case string _ when _Name == EncodedStrings.Get(78896):
                        case string _ when _Name == EncodedStrings.Get(78910):
                        case string _ when _Name == EncodedStrings.Get(78922):
                            _UserImages = isType == 1 ? Resource.Drawable.OutIn : Resource.Drawable.OutIn_Check;//出入库单
                            break;
                        // 78936 gives OtherPrice_OutIn, a drawable separate from the Other_OutIn
                        // on the next case.
                        case string _ when _Name == EncodedStrings.Get(78936):
                            _UserImages = isType == 1 ? Resource.Drawable.OtherPrice_OutIn : Resource.Drawable.OtherPrice_OutIn_Check;//其他批发出入库
                            break;
                        // The name for 77774, at the top of this table, carries the same trailing
                        // label as this case. It gives OtherOutIn2, or 0 under isType 2, while
                        // these two keys give Other_OutIn or Other_OutIn_Check.
                        case string _ when _Name == EncodedStrings.Get(78950):
                        case string _ when _Name == EncodedStrings.Get(78964):
                            _UserImages = isType == 1 ? Resource.Drawable.Other_OutIn : Resource.Drawable.Other_OutIn_Check;//其他出入库
                            break;
                        // 78978 and 78992 have no trailing label. They give GoodsOut2 and
                        // GoodsOut1 respectively, each with a _Check twin for isType 2.
                        case string _ when _Name == EncodedStrings.Get(78978):
                            _UserImages = isType == 1 ? Resource.Drawable.GoodsOut2 : Resource.Drawable.GoodsOut2_Check;
                            break;
                        case string _ when _Name == EncodedStrings.Get(78992):
                            _UserImages = isType == 1 ? Resource.Drawable.GoodsOut1 : Resource.Drawable.GoodsOut1_Check;
                            break;
                        // These keys also appear in group 0's table. Here they get the group-aware
                        // stock-count icon rather than group 0's fixed one.
                        case string _ when _Name == EncodedStrings.Get(77472):
                        case string _ when _Name == EncodedStrings.Get(77480):
                        case string _ when _Name == EncodedStrings.Get(77490):
                        case string _ when _Name == EncodedStrings.Get(77504):
                        case string _ when _Name == EncodedStrings.Get(77516):
                        case string _ when _Name == EncodedStrings.Get(77530):
                        case string _ when _Name == EncodedStrings.Get(77542):
                        case string _ when _Name == EncodedStrings.Get(77556):
                        case string _ when _Name == EncodedStrings.Get(77568):
                        case string _ when _Name == EncodedStrings.Get(77580):
                            // For isType 1 these keys give PD, the same id group 0 gives them.
                            // Only isType 2 changes the icon for these names.
                            _UserImages = isType == 1 ? Resource.Drawable.PD : Resource.Drawable.PD_Check;//盘点
                            break;
                        case string _ when _Name == EncodedStrings.Get(79006):
                            // 79006 and 79016 carry the same trailing label but pick Diff_Out and
                            // Diff_In, so the two keys are not interchangeable.
                            _UserImages = isType == 1 ? Resource.Drawable.Diff_Out : Resource.Drawable.Diff_Out_Check;//工商业界调拨
                            break;
                        case string _ when _Name == EncodedStrings.Get(79016):
                            _UserImages = isType == 1 ? Resource.Drawable.Diff_In : Resource.Drawable.Diff_In_Check;//工商业界调拨
                            break;
                        case string _ when _Name == EncodedStrings.Get(79026):
                            // 79026 gives Pay, a drawable separate from the PayParameter used in
                            // group 5.
                            _UserImages = isType == 1 ? Resource.Drawable.Pay : Resource.Drawable.Pay_Check;//客户支付单
                            break;
                        // Two keys share Out_Back or Out_Back_Check.
                        case string _ when _Name == EncodedStrings.Get(79036):
                        case string _ when _Name == EncodedStrings.Get(79048):
                            _UserImages = isType == 1 ? Resource.Drawable.Out_Back : Resource.Drawable.Out_Back_Check;//出库退回
                            break;
                        case string _ when _Name == EncodedStrings.Get(79060):
                        case string _ when _Name == EncodedStrings.Get(79070):
                            _UserImages = isType == 1 ? Resource.Drawable.OutTo : Resource.Drawable.OutTo_Check;//加工出货单
                            break;
                        // Other1 through Other10 appear in this table with rising keys, mixed with
                        // POS, Receipt and SaleOutIn. Each one has a _Check twin for isType 2.
                        case string _ when _Name == EncodedStrings.Get(79080):
                        case string _ when _Name == EncodedStrings.Get(79094):
                            _UserImages = isType == 1 ? Resource.Drawable.Other1 : Resource.Drawable.Other1_Check;//退仓入库单
                            break;
                        case string _ when _Name == EncodedStrings.Get(79108):
                        case string _ when _Name == EncodedStrings.Get(79120):
                            _UserImages = isType == 1 ? Resource.Drawable.Other2 : Resource.Drawable.Other2_Check;//销售退货单
                            break;
                        case string _ when _Name == EncodedStrings.Get(79132):
                        case string _ when _Name == EncodedStrings.Get(79142):
                            _UserImages = isType == 1 ? Resource.Drawable.Other3 : Resource.Drawable.Other3_Check;//调价处理单
                            break;
                        case string _ when _Name == EncodedStrings.Get(79152):
                        case string _ when _Name == EncodedStrings.Get(79166):
                            _UserImages = isType == 1 ? Resource.Drawable.Other4 : Resource.Drawable.Other4_Check;//商品流水转换
                            break;
                        // Six keys share POS or POS_Check.
                        case string _ when _Name == EncodedStrings.Get(79180):
                        case string _ when _Name == EncodedStrings.Get(79190):
                        case string _ when _Name == EncodedStrings.Get(79202):
                        case string _ when _Name == EncodedStrings.Get(79218):
                        case string _ when _Name == EncodedStrings.Get(79232):
                        case string _ when _Name == EncodedStrings.Get(79242):
                            _UserImages = isType == 1 ? Resource.Drawable.POS : Resource.Drawable.POS_Check;//POS出入库处理
                            break;
                        case string _ when _Name == EncodedStrings.Get(79250):
                        case string _ when _Name == EncodedStrings.Get(79264):
                        case string _ when _Name == EncodedStrings.Get(79278):
                        case string _ when _Name == EncodedStrings.Get(79292):
                            _UserImages = isType == 1 ? Resource.Drawable.Other5 : Resource.Drawable.Other5_Check;//调价确认作废作修改(暂空)
                            break;
                        case string _ when _Name == EncodedStrings.Get(79306):
                        case string _ when _Name == EncodedStrings.Get(79320):
                        case string _ when _Name == EncodedStrings.Get(79334):
                        case string _ when _Name == EncodedStrings.Get(79348):
                            _UserImages = isType == 1 ? Resource.Drawable.Other6 : Resource.Drawable.Other6_Check;//清期初单
                            break;
                        case string _ when _Name == EncodedStrings.Get(79362):
                        case string _ when _Name == EncodedStrings.Get(79376):
                            _UserImages = isType == 1 ? Resource.Drawable.Other7 : Resource.Drawable.Other7_Check;//期初单
                            break;
                        // 79386 is a single-key case with both variants, so it never returns 0.
                        case string _ when _Name == EncodedStrings.Get(79386):
                            _UserImages = isType == 1 ? Resource.Drawable.Receipt : Resource.Drawable.Receipt_Check;//生成商品小票
                            break;
                        case string _ when _Name == EncodedStrings.Get(79396):
                        case string _ when _Name == EncodedStrings.Get(79410):
                        case string _ when _Name == EncodedStrings.Get(79420):
                            _UserImages = isType == 1 ? Resource.Drawable.Other8 : Resource.Drawable.Other8_Check;//小票单查询1
                            break;
                        case string _ when _Name == EncodedStrings.Get(79434):
                        case string _ when _Name == EncodedStrings.Get(79448):
                        case string _ when _Name == EncodedStrings.Get(79458):
                        case string _ when _Name == EncodedStrings.Get(79472):
                            _UserImages = isType == 1 ? Resource.Drawable.SaleOutIn : Resource.Drawable.SaleOutIn_Check;//销售转换批发
                            break;
                        case string _ when _Name == EncodedStrings.Get(79486):
                        case string _ when _Name == EncodedStrings.Get(79500):
                        case string _ when _Name == EncodedStrings.Get(79510):
                        case string _ when _Name == EncodedStrings.Get(79524):
                        case string _ when _Name == EncodedStrings.Get(79538):
                        case string _ when _Name == EncodedStrings.Get(79552):
                            _UserImages = isType == 1 ? Resource.Drawable.Other9 : Resource.Drawable.Other9_Check;//计算促销
                            break;
                        // Nine keys give Other10. This is the last listed case before the default.
                        case string _ when _Name == EncodedStrings.Get(79566):
                        case string _ when _Name == EncodedStrings.Get(79580):
                        case string _ when _Name == EncodedStrings.Get(79594):
                        case string _ when _Name == EncodedStrings.Get(79608):
                        case string _ when _Name == EncodedStrings.Get(79622):
                        case string _ when _Name == EncodedStrings.Get(79636):
                        case string _ when _Name == EncodedStrings.Get(79650):
                        case string _ when _Name == EncodedStrings.Get(79660):
                        case string _ when _Name == EncodedStrings.Get(79674):
                            _UserImages = isType == 1 ? Resource.Drawable.Other10 : Resource.Drawable.Other10_Check;//进销售
                            break;
                        // Unmatched names still get a group-aware generic icon. So in groups 1 and
                        // 2, only the explicit "isType == 1 ? ... : 0" cases can fall through to
                        // the provider.
                        default:
                            // No listed key here maps to Other or Other_Check, so either value
                            // means the name matched nothing. Other under isType 1 is also the
                            // same id that group 0 uses as its default.
                            _UserImages = isType == 1 ? Resource.Drawable.Other : Resource.Drawable.Other_Check;//默认图片
                            break;
                    }
                    // A nonzero id from a _Check branch or the default skips the provider. Only
                    // the 0 branches near the top of this table go on to it.
                    break;
                // Every report entry gets the same icon whatever its name. A null name is fine
                // here, and this group never reaches the fallback.
                case 3://3-销售报表
                    _UserImages = Resource.Drawable.ReportSelect;
                    // The name is never compared here, so this group makes no EncodedStrings.Get
                    // calls.
                    break;
                case 4://4 管理
                    // The management table always assigns a nonzero id, with Png9 as its default.
                    // ImageIndexProvider is never asked for this group.
                    switch (_Name)
                    {
                        // Three keys share ChangeGoodsCode.
                        case string _ when _Name == EncodedStrings.Get(79688):
                        case string _ when _Name == EncodedStrings.Get(79704):
                        case string _ when _Name == EncodedStrings.Get(79714):
                            _UserImages = Resource.Drawable.ChangeGoodsCode;//修改商品编码M
                            break;
                        // The trailing comment copies the one above, but this case maps to
                        // GoodsPayTag and not ChangeGoodsCode.
                        case string _ when _Name == EncodedStrings.Get(8770):
                            _UserImages = Resource.Drawable.GoodsPayTag;//修改商品编码M
                            break;
                        case string _ when _Name == EncodedStrings.Get(79726):
                            _UserImages = Resource.Drawable.AddGoodsUnit2;//添加商品单位
                            break;
                        // 79746 gives AddGoodsBarCode2, separate from the AddGoodsUnit2 on the
                        // case above.
                        case string _ when _Name == EncodedStrings.Get(79746):
                            _UserImages = Resource.Drawable.AddGoodsBarCode2;//添加商品条码M
                            break;
                        case string _ when _Name == EncodedStrings.Get(9194):
                            _UserImages = Resource.Drawable.ChangeGoods;//修改商品信息M
                            break;
                        case string _ when _Name == EncodedStrings.Get(79766):
                            _UserImages = Resource.Drawable.NewClinetM;//新参数商品资料
                            break;
                        // NewGoodsM for these three keys is a different drawable from the
                        // NewClinetM given to 79766 just above, and from NewClinetM2 below.
                        case string _ when _Name == EncodedStrings.Get(79778):
                        case string _ when _Name == EncodedStrings.Get(79790):
                        case string _ when _Name == EncodedStrings.Get(79802):
                            _UserImages = Resource.Drawable.NewGoodsM;//新参商品资料M
                            break;
                        // Png9 for 8154 equals this table's default. Removing this case would
                        // change no result while the default stays Png9.
                        case string _ when _Name == EncodedStrings.Get(8154):
                            _UserImages = Resource.Drawable.Png9;//商品序列号
                            break;
                        // Four keys share CashRegister. No other table uses that drawable.
                        case string _ when _Name == EncodedStrings.Get(79814):
                        case string _ when _Name == EncodedStrings.Get(79826):
                        case string _ when _Name == EncodedStrings.Get(79838):
                        case string _ when _Name == EncodedStrings.Get(79850):
                            _UserImages = Resource.Drawable.CashRegister;//签名POS收银
                            break;
                        case string _ when _Name == EncodedStrings.Get(79862):
                        case string _ when _Name == EncodedStrings.Get(79874):
                        case string _ when _Name == EncodedStrings.Get(79886):
                        case string _ when _Name == EncodedStrings.Get(79898):
                        case string _ when _Name == EncodedStrings.Get(79910):
                        case string _ when _Name == EncodedStrings.Get(79922):
                            _UserImages = Resource.Drawable.NewClinetM2;//商品资料2
                            break;
                        // 79934, 79948 and 79962 give S_12, and the next six keys give S_18.
                        // Neither case carries a trailing label.
                        case string _ when _Name == EncodedStrings.Get(79934):
                        case string _ when _Name == EncodedStrings.Get(79948):
                        case string _ when _Name == EncodedStrings.Get(79962):
                            _UserImages = Resource.Drawable.S_12;
                            break;
                        case string _ when _Name == EncodedStrings.Get(79976):
                        case string _ when _Name == EncodedStrings.Get(79988):
                        case string _ when _Name == EncodedStrings.Get(80000):
                        case string _ when _Name == EncodedStrings.Get(80012):
                        case string _ when _Name == EncodedStrings.Get(80024):
                        case string _ when _Name == EncodedStrings.Get(80036):
                            _UserImages = Resource.Drawable.S_18;
                            break;
                        default:
                            _UserImages = Resource.Drawable.Png9;//默认图片
                            break;
                    }
                    break;
                case 5://5系统
                    // The system table repeats much of group 0's shortcut table, with the same
                    // keys and icons. Some entries differ, such as the barcode discount icon and
                    // the keys 8662 and 8300, which get their own icons here. A change to a shared
                    // entry must be made in both tables.
                    switch (_Name)
                    {
                        case string _ when _Name == EncodedStrings.Get(20518):
                            _UserImages = Resource.Drawable.SetBarcodePay;//条码优惠设置
                            break;
                        // Keys are unique within this table, so matching 8662 and 8300 this early
                        // changes no result. It only means fewer guard calls before a match.
                        case string _ when _Name == EncodedStrings.Get(8662):
                            _UserImages = Resource.Drawable.UpdaeStock;//更改库存(硬盘型)
                            break;
                        case string _ when _Name == EncodedStrings.Get(8300):
                            _UserImages = Resource.Drawable.UpdaeJurisdiction;//更改权限
                            break;
                        // 80048, 80062, 80072 and 80088 are listed only in this table, so under
                        // isType 0 those names get Other.
                        case string _ when _Name == EncodedStrings.Get(80048):
                        case string _ when _Name == EncodedStrings.Get(80062):
                            _UserImages = Resource.Drawable.WeighSet;//称重参数
                            break;
                        case string _ when _Name == EncodedStrings.Get(80072):
                        case string _ when _Name == EncodedStrings.Get(80088):
                            _UserImages = Resource.Drawable.PayParameter;//支付参数
                            break;
                        case string _ when _Name == EncodedStrings.Get(8288):
                        case string _ when _Name == EncodedStrings.Get(8276):
                            _UserImages = Resource.Drawable.P666;//工具
                            break;
                        // Log for 8190 matches group 0.
                        case string _ when _Name == EncodedStrings.Get(8190):
                            _UserImages = Resource.Drawable.Log;//操作记录
                            break;
                        case string _ when _Name == EncodedStrings.Get(8202):
                            _UserImages = Resource.Drawable.WX;//微信支付参数
                            break;
                        case string _ when _Name == EncodedStrings.Get(8264):
                        case string _ when _Name == EncodedStrings.Get(77594):
                        case string _ when _Name == EncodedStrings.Get(77606):
                        case string _ when _Name == EncodedStrings.Get(77618):
                        case string _ when _Name == EncodedStrings.Get(77630):
                            _UserImages = Resource.Drawable.Trial;//更改试用授权
                            break;
                        // The six OpenImage keys are identical to group 0's list.
                        case string _ when _Name == EncodedStrings.Get(8674):
                        case string _ when _Name == EncodedStrings.Get(8686):
                        case string _ when _Name == EncodedStrings.Get(8698):
                        case string _ when _Name == EncodedStrings.Get(8710):
                        case string _ when _Name == EncodedStrings.Get(8722):
                        case string _ when _Name == EncodedStrings.Get(8252):
                            _UserImages = Resource.Drawable.OpenImage;// 显示图片
                            break;
                        case string _ when _Name == EncodedStrings.Get(8746):
                            _UserImages = Resource.Drawable.BlueTooth;//蓝牙打印
                            break;
                        case string _ when _Name == EncodedStrings.Get(8094):
                            _UserImages = Resource.Drawable.ExitSystem;//退出系统
                            break;
                        case string _ when _Name == EncodedStrings.Get(8312):
                            _UserImages = Resource.Drawable.SystemSetM;//系统参数
                            break;
                        case string _ when _Name == EncodedStrings.Get(8758):
                            _UserImages = Resource.Drawable.BarCodeIn;//补打条码
                            break;
                        case string _ when _Name == EncodedStrings.Get(32912):
                        case string _ when _Name == EncodedStrings.Get(8216):
                            _UserImages = Resource.Drawable.SystemDiff;//校正中心
                            break;
                        case string _ when _Name == EncodedStrings.Get(8892):
                            _UserImages = Resource.Drawable.State;//数据状态
                            break;
                        case string _ when _Name == EncodedStrings.Get(8070):
                            _UserImages = Resource.Drawable.DataUpDown;//数据上传下载
                            break;
                        case string _ when _Name == EncodedStrings.Get(8626):
                            _UserImages = Resource.Drawable.PrintSet;//打印-参数设置
                            break;
                        case string _ when _Name == EncodedStrings.Get(8638):
                            _UserImages = Resource.Drawable.PrintCSS;//打印机自检
                            break;
                        // PD and Png9 keep group 0's choices for the pairs 77654/8166 and
                        // 77666/8178. Group 0's ten-key PD list is not here, so those ten names
                        // get VerSionUp under isType 5.
                        case string _ when _Name == EncodedStrings.Get(77654):
                        case string _ when _Name == EncodedStrings.Get(8166):
                            _UserImages = Resource.Drawable.PD;//盘点
                            break;
                        case string _ when _Name == EncodedStrings.Get(77666):
                        case string _ when _Name == EncodedStrings.Get(8178):
                            _UserImages = Resource.Drawable.Png9;//暂存盘点
                            break;
                        case string _ when _Name == EncodedStrings.Get(8734):
                            _UserImages = Resource.Drawable.ALLBill;//查询全部单据
                            break;
                        case string _ when _Name == EncodedStrings.Get(8240):
                        case string _ when _Name == EncodedStrings.Get(8228):
                            _UserImages = Resource.Drawable.PD;//重复盘点
                            break;
                        case string _ when _Name == EncodedStrings.Get(8028):
                        case string _ when _Name == EncodedStrings.Get(77678):
                            _UserImages = Resource.Drawable.AAA;//自动打印
                            break;
                        case string _ when _Name == EncodedStrings.Get(8602):
                            _UserImages = Resource.Drawable.Png4;//标签打印机代码填写
                            break;
                        // This case list is a subset of group 0's data download group. The keys
                        // 77690, 72786, 8662 and 8300 are not here. 8662 and 8300 are matched
                        // earlier in this table with different icons.
                        case string _ when _Name == EncodedStrings.Get(77702):
                        case string _ when _Name == EncodedStrings.Get(77714):
                        case string _ when _Name == EncodedStrings.Get(8040):
                        case string _ when _Name == EncodedStrings.Get(8054):
                            _UserImages = Resource.Drawable.DataUpDown;//数据下载1
                            break;
                        case string _ when _Name == EncodedStrings.Get(77726):
                        case string _ when _Name == EncodedStrings.Get(77738):
                            _UserImages = Resource.Drawable.DataUpDown;//数据下载1
                            break;
                        // UserSet for 77750 and 8650 matches group 0.
                        case string _ when _Name == EncodedStrings.Get(77750):
                        case string _ when _Name == EncodedStrings.Get(8650):
                            _UserImages = Resource.Drawable.UserSet;//默认图片
                            break;
                        // VerSionUp is also this table's default, so a hit on 8324 or 77762 cannot
                        // be told apart from a miss by the returned id.
                        case string _ when _Name == EncodedStrings.Get(8324):
                        case string _ when _Name == EncodedStrings.Get(77762):
                            _UserImages = Resource.Drawable.VerSionUp;//程序升级
                            break;
                        // The three GPS keys are the same as in group 0, in the same order.
                        case string _ when _Name == EncodedStrings.Get(8806):
                        case string _ when _Name == EncodedStrings.Get(8832):
                        case string _ when _Name == EncodedStrings.Get(8820):
                            _UserImages = Resource.Drawable.GPS;//定位采集
                            break;
                        case string _ when _Name == EncodedStrings.Get(8868):
                        case string _ when _Name == EncodedStrings.Get(8880):
                            _UserImages = Resource.Drawable.Png14;//接收服务端推送
                            break;
                        // Unlike the other tables, unmatched system entries default to the upgrade
                        // icon rather than the generic one. This group never returns 0.
                        default:
                            _UserImages = Resource.Drawable.VerSionUp;//默认图片
                            break;
                    }
                    // Leaves with a nonzero id, so the handler is skipped for this group too.
                    break;

            }
            // The external handler is optional. Without it, a 0 result is returned as is, and the
            // caller gets no drawable.
            if (ImageIndexProvider != null)
            {
                // The handler is asked only when no table gave an icon. That happens for the group
                // 1-only document entries under isType 2, and for any isType outside 0 to 5. It
                // cannot override an icon already chosen.
                if (_UserImages == 0)
                {
                    // The result is passed by ref, so the handler writes its choice into the value
                    // that gets returned. If it leaves the value alone, the result stays 0. The
                    // original name and isType are passed through, and the name may be null when
                    // isType is unhandled.
                    ImageIndexProvider.GetImageIndex(_Name, ref _UserImages, isType);
                }
            }
            // The result is 0 only when no table chose an icon and either no handler is set or the
            // handler left the value at 0. For example, GetImageIndex(name, 7) with no
            // ImageIndexProvider returns 0 without ever comparing the name.
            return _UserImages;
        }


     
      

    }
}
