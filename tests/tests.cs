// Loads the plug-in as its hosts would, then checks each of its jobs on a new AI.
#:package xunit.v3@4.0.3
#:project ../src/PrioritizePlayers.csproj
#:property PublishAot=false
using RoR2;
using RoR2.CharacterAI;
using UnityEngine;
using Xunit;

public class PrioritizePlayersTests
{
    /// <summary>
    /// Runs once before any test. It builds the plug-in by reflection, allowing a non-public
    /// constructor, and wakes it so its patches are in place.
    /// </summary>
    static PrioritizePlayersTests() =>
        ((MonoBehaviour)Activator.CreateInstance(Type.GetType("Prototype.PrioritizePlayers, PrioritizePlayers")!, true)!).SendMessage("Awake");

    /// <summary>
    /// Each test gets a fresh AI, so one test's target cannot leak into another.
    /// </summary>
    static BaseAI AwakeAI()
    {
        var ai = new BaseAI();
        ai.SendMessage("Awake");
        return ai;
    }

    [Fact]
    public void EveryAIPrioritizesPlayers() => Assert.True(AwakeAI().prioritizePlayers);

    [Fact]
    public void WakeAggroIgnoresAndKeepsPriority()
    {
        var ai = AwakeAI();
        var wake = new WakeController { ai = ai };
        wake.SendMessage("UpdateAggro");
        Assert.Same(wake, ai.currentEnemy.gameObject);
        Assert.True(ai.prioritizePlayers);
    }

    [Fact]
    public void CausticPheromonesKeepPriority()
    {
        var ai = AwakeAI();
        var aura = new CausticPheromonesAuraController { ai = ai };
        aura.SendMessage("FixedUpdate");
        Assert.Same(aura, ai.currentEnemy.gameObject);
        Assert.True(ai.prioritizePlayers);
    }
}
