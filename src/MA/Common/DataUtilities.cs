/*
 * Converts a one-based page number into the zero-based first and last row indexes that the page
 * covers.
 */
namespace MA.Common
{
    public class DataUtilities
    {
        public static void TransformPageInInitialFinalRow(int page, int rowsInPage, out int initialRow, out int finalRow)
        {
            // Page 3 with 10 rows gives rows 20 through 29.
            initialRow = (page - 1) * rowsInPage;
            finalRow = initialRow + rowsInPage - 1; 
        }
    }
}
