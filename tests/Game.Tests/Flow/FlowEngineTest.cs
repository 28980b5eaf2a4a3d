/*
 * Starts the flow engine and checks what its boot sequence makes. A flow scene holds the managers,
 * scenes marked to be moved are placed under it, and a holder object carries one global event
 * dispatcher per boot entry. A dispatcher is created from an assembly-qualified type name and
 * updated on its own schedule, which can be every N frames, every N seconds or every frame.
 * Handlers register through static calls. StateReferenceEventDispatcher passes UI state show and
 * hide events to handlers of all states or of one state.
 */
using System.Collections.Generic;
using System.Linq;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The flow engine's start and the global event dispatchers its boot sequence makes.</summary>
public class FlowEngineTest : FlowTest
{
    public interface ITicked
    {
        void Tick();
    }

    /// <summary>A dispatcher as a caller writes one: each scheduled update ticks the handlers.</summary>
    public class TickDispatcher : GlobalEventDispatcherBase<TickDispatcher, ITicked>
    {
        /// <summary>
        /// Runs at the dispatcher's scheduled times, not necessarily every frame.
        /// </summary>
        public override void UpdateDispatcher()
        {
            Handlers.ForEach(h => h.Tick());
        }
    }

    private class Ticks : ITicked
    {
        public int Count;

        public void Tick() { Count++; }
    }

    private class Seen : IStateReferenceEventHandler
    {
        /// <summary>
        /// Keeps events in the order received.
        /// </summary>
        public readonly List<string> Events = new List<string>();

        public void OnWillShow(UIStateReference s) { Events.Add("will show " + s.Id); }
        public void OnShown(UIStateReference s) { Events.Add("shown " + s.Id); }
        public void OnWillHide(UIStateReference s) { Events.Add("will hide " + s.Id); }
        public void OnHidden(UIStateReference s) { Events.Add("hidden " + s.Id); }
        public void OnNoChange(UIStateReference s) { Events.Add("no change " + s.Id); }
    }

    private static BootSequenceData Boot(params SceneResource[] scenes)
    {
        BootSequenceData boot = ScriptableObject.CreateInstance<BootSequenceData>();
        boot.SceneResources = scenes;
        // The last entry names a type that does not exist. The first test shows the other
        // dispatchers are still made.
        boot.GlobalEventDispatchers = new[]
        {
            new DispatcherResource { _assemblyQualifiedTypeName = typeof(TickDispatcher).AssemblyQualifiedName, _scheduler = SchedulerType.XFrames, _framesToWait = 3 },
            new DispatcherResource { _assemblyQualifiedTypeName = typeof(StateReferenceEventDispatcher).AssemblyQualifiedName },
            new DispatcherResource { _assemblyQualifiedTypeName = "No.Such.Dispatcher" },
        };
        return boot;
    }

    private static string[] Roots(Scene scene)
    {
        // Sorted, so the asserts do not depend on the order objects were created.
        return scene.GetRootGameObjects().Select(g => g.name).OrderBy(n => n).ToArray();
    }

    [Fact]
    public void StartsTheFlowSceneAndManagersAndTheBootLoadsItsScenesAndDispatchers()
    {
        EngineHost.RegisterScene("flow-always", () => new GameObject("Always"));
        // Moving the scene under the flow scene puts its objects under a bracketed root, and the
        // scene itself no longer counts as loaded.
        StartFlow(Boot(new SceneResource { _name = "flow-always", _moveUnderFlowScene = true }), true);
        Frames(2);

        Assert.Equal("[Lorrorio.Flow]", FlowEngine.FlowScene.name);
        Assert.Equal(new[] { "[flow-always]", "[Global Event Dispatchers]", "[Screen Manager]", "[UI Manager]" }, Roots(FlowEngine.FlowScene));
        Assert.Equal("Always", GameObject.Find("[flow-always]").transform.GetChild(0).name);
        Assert.False(SceneManager.GetSceneByName("flow-always").isLoaded);
        Assert.True(FlowEngine.UI && FlowEngine.ScreenManager);
        Assert.Equal("flow-first", SceneManager.GetActiveScene().name);
        TickDispatcher ticks = GameObject.Find("[Global Event Dispatchers]").GetComponent<TickDispatcher>();
        Assert.Equal((SchedulerType.XFrames, 3), (ticks.Scheduler, ticks.FramesToWait));
        Assert.True(StateReferenceEventDispatcher.Exists());
        ScreenManager.Unload("flow-always");
        // A scene moved this way cannot be unloaded by name, and the attempt is only logged.
        Assert.Contains(EngineHost.Log, l => l.Contains("'flow-always' cannot be unloaded"));
    }

    [Fact]
    public void ABootSequenceWithoutDataStartsOnlyTheDispatcherLocator()
    {
        StartFlow();
        Assert.Equal(new[] { "[UI Manager]" }, Roots(FlowEngine.FlowScene));
        BootSequence boot = new GameObject("Boot").AddComponent<BootSequence>();
        // With no boot data, only the dispatcher holder is created.
        boot.StartCoroutine(boot.StartBootSequence());
        Frames(2);

        Assert.Equal(new[] { "[Global Event Dispatchers]", "[UI Manager]" }, Roots(FlowEngine.FlowScene));
        Assert.True(boot);
        Assert.False(ScreenManager.Exists());
        Assert.False(StateReferenceEventDispatcher.Exists());
        StateReferenceEventDispatcher.Register(new Seen());
        // Registering before the dispatcher exists is logged once, not thrown.
        Assert.Single(EngineHost.Log, l => l.Contains("Could not register Seen with StateReferenceEventDispatcher"));
        GameObject.Find("[Global Event Dispatchers]").AddComponent<StateReferenceEventDispatcher>();
        Assert.True(StateReferenceEventDispatcher.Exists());
    }

    [Fact]
    public void DispatchersUpdateOnTheirScheduleAndNotifyStateHandlersOfTheirStates()
    {
        StartFlow(Boot());
        TickDispatcher dispatcher = GameObject.Find("[Global Event Dispatchers]").GetComponent<TickDispatcher>();
        Ticks ticks = new Ticks();
        TickDispatcher.Register(ticks);
        // The second registration of the same handler is not counted again. Nine frames with a
        // tick every 3 frames give 3, not 6.
        TickDispatcher.Register(ticks);
        Frames(9);
        Assert.Equal(3, ticks.Count);
        dispatcher.Scheduler = SchedulerType.XSeconds;
        dispatcher.SecondsToWait = 0.5f;
        // At 0.5 seconds per tick, the 31 frames add 2 more ticks, reaching 5.
        Frames(31);
        Assert.Equal(5, ticks.Count);
        dispatcher.Scheduler = SchedulerType.Frame;
        Frames(4);
        // The per-frame schedule adds one tick a frame: 5 + 4 = 9.
        Assert.Equal(9, ticks.Count);
        TickDispatcher.Unregister(ticks);
        Frames(4);
        Assert.Equal(9, ticks.Count);

        UIState a = Ui("A", null, new Vector2(100f, 100f), typeof(UIState)).GetComponent<UIState>().Set("_stateReference", Ref("a"));
        UIState b = Ui("B", null, new Vector2(100f, 100f), typeof(UIState)).GetComponent<UIState>()
            .Set("_stateReference", Ref("b")).Set("_onStart", UIState.ActionOnStart.HideImmediate);
        UIStateTransition swap = Ui("Swap", null, Vector2.one, typeof(UIStateTransition)).GetComponent<UIStateTransition>();
        swap.Hide = new[] { Ref("a") };
        swap.Show = new[] { Ref("b") };
        Frames(1);
        Seen ofA = new Seen(), ofAll = new Seen();
        StateReferenceEventDispatcher.RegisterForState(ofA, Ref("a"));
        StateReferenceEventDispatcher.Register(ofAll);
        swap.TriggerTransition();
        Frames(2);
        // Registered for state "a" only, so this handler sees none of b's events.
        Assert.Equal(new[] { "will hide a", "hidden a" }, ofA.Events);
        // All will-events arrive before the hidden and shown events.
        Assert.Equal(new[] { "will hide a", "will show b", "hidden a", "shown b" }, ofAll.Events);

        StateReferenceEventDispatcher.UnregisterForState(ofA, Ref("a"));
        swap.Hide = new[] { Ref("b") };
        swap.Show = new[] { Ref("a") };
        swap.TriggerTransition();
        Frames(2);
        // Unregistered from "a", so the reverse transition adds nothing here.
        Assert.Equal(2, ofA.Events.Count);
        // The handler for all states gets four more events from the reverse swap.
        Assert.Equal(8, ofAll.Events.Count);
    }
}
