using TMPro;
using RalneDex.Common;

public class SolveHelper : Singleton<SolveHelper>
{
    public TextMeshProUGUI HelpText;

    /// <summary>
    /// Shows the digits that no other cell of the row, column or box holds as a given or a
    /// single input (notes don't count), e.g. "358". A given cell shows nothing.
    /// </summary>
    public void ShowGridItemHelp(GridItem item)
    {
        var model = SodokuModel.Model;
        int row = item.Row, col = item.Column;
        string help = "";
        if (model.QuestionNumMat[row, col] == 0)
        {
            for (int d = 1; d <= 9; d++)
            {
                bool used = false;
                for (int k = 0; k < 9 && !used; k++)
                {
                    used = holds(model, row, k, d, item) || holds(model, k, col, d, item)
                        || holds(model, row / 3 * 3 + k / 3, col / 3 * 3 + k % 3, d, item);
                }
                if (!used) help += d;
            }
        }
        HelpText.text = help;
    }

    bool holds(SodokuModel model, int r, int c, int d, GridItem self)
    {
        if (r == self.Row && c == self.Column) return false;
        return model.QuestionNumMat[r, c] == d
            || (!model.UserInputIsNoteMat[r, c] && model.GetUserInputStringValue(r, c) == d.ToString());
    }
}
