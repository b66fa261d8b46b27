using Xunit;

public class ScriptValueTests
{
    [Fact]
    public void ValuesStayWithinTheirLimitsAndCompare()
    {
        GameRun.Boot();
        var model = GameRun.App.gameDataModel;

        // チャプター is kept within 1..5: assigning 9 stores 5, and -3 stores 1. AssignValue returns
        // the stored value.
        Assert.Equal(5, model.AssignValue("チャプター", 9));
        Assert.Equal(5, model.GetScriptValue("チャプター"));
        Assert.Equal(1, model.AssignValue("チャプター", -3));
        // AddValue returns 3 here, while the stored value becomes 1 + 3 = 4; adding 3 more stops
        // at 5.
        Assert.Equal(3, model.AddValue("チャプター", 3));
        Assert.Equal(4, model.GetScriptValue("チャプター"));
        model.AddValue("チャプター", 3);
        Assert.Equal(5, model.GetScriptValue("チャプター"));
        model.SubValue("チャプター", 10);
        Assert.Equal(1, model.GetScriptValue("チャプター"));
        // Subtracting -2 adds: 1 + 2 = 3.
        model.SubValue("チャプター", -2);
        Assert.Equal(3, model.GetScriptValue("チャプター"));

        Assert.True(model.IsEqualTo("チャプター", 3));
        Assert.True(model.IsNotEqual("チャプター", 2));
        Assert.True(model.IsGreaterThan("チャプター", 2) && !model.IsGreaterThan("チャプター", 3));
        Assert.True(model.IsGreaterEqThan("チャプター", 3) && !model.IsGreaterEqThan("チャプター", 4));
        Assert.True(model.IsLessThan("チャプター", 4) && !model.IsLessThan("チャプター", 3));
        Assert.True(model.IsLessEqThan("チャプター", 3) && !model.IsLessEqThan("チャプター", 2));
        Assert.True(GameRun.App.IsBeyondChapter() == false);

        // Resets to the starting value 1.
        model.InitializeScriptValues();
        Assert.Equal(1, model.GetScriptValue("チャプター"));
    }

    [Fact]
    public void UnknownLabelsAndTheItemInUse()
    {
        GameRun.Boot();
        var model = GameRun.App.gameDataModel;
        // An unknown label gives -1, and every comparison on it is false except IsNotEqual, even
        // against -1.
        Assert.Equal(-1, model.AssignValue("存在しない", 1));
        Assert.Equal(-1, model.GetScriptValue("存在しない"));
        Assert.False(model.IsEqualTo("存在しない", -1));
        Assert.True(model.IsNotEqual("存在しない", -1));
        Assert.False(model.IsGreaterEqThan("存在しない", -100));

        Assert.False(GameRun.App.IsUseItem);
        model.AssignValue("使用アイテム", 1);
        Assert.True(GameRun.App.IsUseItem);
        GameRun.App.ResetUseItem();
        Assert.False(GameRun.App.IsUseItem);
    }
}
