using UnityEngine;
using Xunit;

public class DinosaurTests : Game
{
    [Fact]
    public void TappedMeatIsWalkedToEatenAndControlComesBack()
    {
        T_RexControl rex = Scenes.Stage(0);
        Meat meat = Scenes.Meat(12);
        Run(0.1f);

        Tap("MeatSprite");
        Run(0.5f);
        Assert.Equal(T_RexControl.ControlMode.SystemControl, rex._ControlMode);
        Run(2.5f);

        Assert.True(meat == null);
        Assert.Equal(6.3f, rex.transform.position.x, 2);
        Assert.True(Traced("Spine T-Rex: chi"));
        Assert.Equal(T_RexControl.ControlMode.PlayerControl, rex._ControlMode);
        Assert.Equal(T_RexControl.PlayerState.Idle, rex._PlayerState);
        Assert.Empty(EngineLoop.Errors);
    }
}
