/*
 * Three enums describe how storage locations are laid out in DataGridView cells: the size model of
 * a location, how many cells a bound location takes, and how a bound location relates to the
 * virtual locations it contains.
 */
namespace CommonClassLib
{
    /// <summary>
    /// 描述库位类型、"绑定"库位和"独立"库位之间单元格的结构
    /// </summary>
    class CellDefine
    {
        /// <summary>
        /// 描述库位普通和加宽或者加高库位的之间单元格的结构
        /// </summary>
        public enum CellModel
        {
            commonCell=1,   //DataGridView显示库位为普通库位
            bigCell=2,  //DataGridView显示库位为加高或者加宽库位
            smallCell=3, //DataGridView显示库位为加高和加宽库位
        }
        /// <summary>
        /// 描述"绑定"库位和"独立"库位在单个库位暨单元格中的结构
        /// </summary>
        public enum CellStruct
        {
            singleCell=1, //DataGridView一个单元格显示一个单一库位。描述库位包括：小型小车depotOne，标准型小车depotFour
            /// <summary>
            /// This member is numbered 3 though it is declared before doubleExtend = 2, so code
            /// that compares by numeric value must not rely on declaration order.
            /// </summary>
            doubleCell=3, //DataGridView一个单元格显示库位为小车绑定depotTwelve，含有分库位1，2或者3，细节信息不能显示。描述库位包括：标准型小车depotSix，depotNine
            doubleExtend=2, //DataGridView两个单元格显示库位绑定depotTwelve，含有分库位1，2或者3的详细信息。描述库位包括：标准型小车depotSix，depotNine
        }
        /// <summary>
        /// 描述"绑定"库位与被绑定虚拟库位相同为单一库位，和被绑定虚拟库位不同为非单一库位之间之间单元格的关系
        /// </summary>
        public enum CellType
        {
            sameSingle = 1, //绑定库位与被绑定库位中包含的的一个库位相同
            sameSome= 2, //绑定库位与被绑定库位中包含的部分多个库位相同
            someMerge = 3, //绑定库位与被绑定库位中包含的所有多个库位不同，此时不能编辑任何虚拟库位
        }
    }
}
