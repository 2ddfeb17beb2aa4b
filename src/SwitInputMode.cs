using RalneDex.Common;

/// <summary>
/// Normal or note (mark) input, shared by the cells and the scene's input manager.
/// </summary>
public class SwitInputMode : Singleton<SwitInputMode>
{
    public bool IsMarkMode;

    public void SwitchInputMode(bool isMarkMode)
    {
        IsMarkMode = isMarkMode;
        if (UserInputManage.Instance != null)
        {
            UserInputManage.Instance.ChangeInputNumButtonsMode(isMarkMode);
        }
        else if (UserInputManageSudokuMaker.Instance != null)
        {
            UserInputManageSudokuMaker.Instance.ChangeInputNumButtonsMode(isMarkMode);
        }
    }

    //笔记开关按钮
    public void SwitchMode()
    {
        SwitchInputMode(!IsMarkMode);
    }
}
