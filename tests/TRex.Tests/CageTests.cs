using Spine.Unity;
using UnityEngine;
using Xunit;

public class CageTests : Game
{
    /// <summary>A caged dinosaur with its animation names, as a cage's scene holds it.</summary>
    protected static DinosaurAI Dino(string name, GameObject parent, float x)
    {
        var dino = Scenes.Obj(name, parent, x, 0).AddComponent<DinosaurAI>();
        dino._sA = Scenes.Skeleton(dino.gameObject, true);
        dino._Animation = new DinosaurAnimation { idle_1 = "idle_1", idle_2 = "idle_2", idle_3 = "idle_3", howl = "howl", run = "run", runPrepare = "run_prepare" };
        return dino;
    }

    [Fact]
    public void PurpleCageLowersDoorFallsDinosaurHowlsEscapesAndIsRemoved()
    {
        T_RexControl rex = Scenes.Stage(0);
        GameObject root = Scenes.Obj("PurpleCage", null, 20, 0);
        var cage = root.AddComponent<Cage_PurpleOrCyan>();
        cage.m_Switch = Scenes.Box("Switch", root, 0, 1, 1, 1, true, "PressGameObject");
        cage.m_SwitchBar = Scenes.Obj("SwitchBar", cage.m_Switch);
        cage.cage = Scenes.Obj("Cage", root, 10, 3);
        cage.door = Scenes.Box("Door", cage.cage, 1, 0, 0.2f, 2);
        cage.door.AddComponent<Rigidbody2D>().isKinematic = true;
        DinosaurAI dino = cage._dinosaurAI = Dino("CagedDino", cage.cage, 0);
        Run(0.1f);

        Tap("Switch");
        Run(3);
        Assert.Equal(13.7f, rex.transform.position.x, 1);
        Run(5);
        Assert.Equal(-1.95f, cage.cage.transform.localPosition.y, 2);
        Assert.False(cage.door.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(Traced("Spine CagedDino: howl"));
        Assert.True(Traced("Spine CagedDino: run"));
        float x = dino.transform.position.x;
        Run(0.5f);
        Assert.True(dino.transform.position.x > x);
        Run(5);
        Assert.True(dino == null);
        Assert.Equal(T_RexControl.ControlMode.PlayerControl, rex._ControlMode);
        Assert.Empty(EngineLoop.Errors);
    }
}
