/*
 * Row arithmetic: AddRow gives 1 for odd values and 0 for even, and RowCount3 rounds up to a
 * multiple of three, 7 to 9.
 */
namespace Eltevo.Utilities {
    public static class UtilsRows {
        public static int AddRow(int rowVal) {
            return rowVal % 2 != 0 ? 1 : 0;
        }
        public static int RowCount3(int rowCount) {
            return rowCount % 3 != 0 ? rowCount + 3 - (rowCount % 3) : rowCount;
        }
    }
}
