using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
    [Fact]
    public void TurnOnHidesAtStartAndShowsAfterItsTime()
    {
        TurnON turnOn = Make<TurnON>(t => t.Time = 1f);
        EngineHost.Step();
        Assert.False(turnOn.gameObject.activeSelf);
        EngineHost.Run(0.9f);
        Assert.False(turnOn.gameObject.activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(turnOn.gameObject.activeSelf);
    }

    [Fact]
    public void AutoDestructDestroysOnceParticlesAreDead()
    {
        CFX_AutoDestructShuriken effect = Make<CFX_AutoDestructShuriken>();
        effect.particleSystem.duration = 1f;
        EngineHost.Run(0.9f);
        Assert.True(effect != null);
        EngineHost.Run(0.7f);
        Assert.True(effect == null);
    }

    [Fact]
    public void AutoDestructOnlyDeactivatesWhenAsked()
    {
        CFX_AutoDestructShuriken effect = Make<CFX_AutoDestructShuriken>(e => e.OnlyDeactivate = true);
        effect.particleSystem.duration = 1f;
        EngineHost.Run(1.6f);
        Assert.True(effect != null);
        Assert.False(effect.gameObject.activeSelf);
    }
}
