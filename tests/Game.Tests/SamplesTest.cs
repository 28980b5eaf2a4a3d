/*
 * Runs the vendored UI, post-processing, haptics, payment and memory samples through the calls
 * their own code makes, and checks what they write to materials, meshes and the log. UI objects
 * come from the UiTest helpers, Frames advances the engine, and the GUI examples are driven by
 * clicking their buttons by label.
 */
using System;
using SmoothUI;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>The vendored samples, each run from the calls its own code makes.</summary>
public class SamplesTest : UiTest
{
    [Fact]
    public void TheGlareIsPackedIntoTheMeshAndItsClockRunsOnUnscaledTime()
    {
        Frames(30);
        Material material = new Material(Shader.Find("UI/SmoothGlare"));
        GameObject go = Ui("Glare", null, new Vector2(100f, 50f), typeof(Image));
        go.GetComponent<Image>().material = material;
        // The color, time offset and glare position are private fields and are set before the mesh
        // is modified.
        go.AddComponent<SmoothUIGlare>().Set("_glareColor", new Color(1f, 0.5f, 0f, 1f)).Set("_timeOffset", 2f).Set("_glarePosition", 0.25f);
        VertexHelper mesh = new VertexHelper();
        // A 100 by 50 quad centred on the origin, the same size as the Image's rect.
        foreach (Vector3 corner in new[] { new Vector3(-50f, -25f, 0f), new Vector3(-50f, 25f, 0f), new Vector3(50f, 25f, 0f), new Vector3(50f, -25f, 0f) })
        {
            mesh.AddVert(new UIVertex { position = corner });
        }
        go.GetComponent<SmoothUIGlare>().ModifyMesh(mesh);
        UIVertex v = new UIVertex();
        mesh.PopulateUIVertex(ref v, 2);
        // Vertex 2 is the top-right corner, so its uv1 holds the normalised position 1, 1, and its
        // normal carries the glare color's red, green and blue.
        Assert.Equal((new Vector4(1f, 1f, 0f, 0f), new Vector3(1f, 0.5f, 0f)), (v.uv1, v.normal));
        // The tangent's w carries the glare position, 0.25.
        Assert.Equal((1f, 3f, 0f, 0.25f), (v.tangent.x, R(v.tangent.y), v.tangent.z, v.tangent.w));

        // With the time scale at zero the shader's clock still advances, so it runs on unscaled
        // time; disabling the object resets it to 0.
        Time.timeScale = 0f;
        Frames(15);
        Assert.Equal(1.5f, R(material.GetFloat("_UnscaledTime")));
        go.SetActive(false);
        Assert.Equal(0f, material.GetFloat("_UnscaledTime"));
    }

    [Fact]
    public void TheMaterialFactoryMakesOneMaterialAShaderAndDisposesThemAll()
    {
        MaterialFactory factory = new MaterialFactory();
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        // One material per shader name: asking again returns the same object.
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        // The name is the last part of the shader path after a PostFX prefix, and the material is
        // not saved with the scene.
        Assert.Equal(("PostFX - Bloom", HideFlags.DontSave), (bloom.name, bloom.hideFlags));
        Material grain = factory.Get("Grain");
        factory.Dispose();
        Frames(1);
        // Dispose destroys every material the factory made. After a frame, Unity's null comparison
        // reports them as destroyed, and the next Get builds a new one.
        Assert.True(bloom == null && grain == null);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }

    private static void Press(KeyCode key, int times)
    {
        // Each press is followed by two frames so that the wheel reads the key and updates the
        // material.
        for (int i = 0; i < times; ++i)
        {
            EngineHost.PressKey(key);
            Frames(2);
        }
    }

    [Fact]
    public void TheWheelFeedsItsSpinToTheShaderEachFrame()
    {
        Material material = new Material(Shader.Find("Motion"));
        GameObject go = new GameObject("Wheel", typeof(Rigidbody));
        go.AddComponent<ExampleWheelController>().acceleration = 500f;
        go.GetComponent<ExampleWheelController>().motionVectorRenderer = new GameObject("Vectors").AddComponent<Renderer>();
        go.GetComponent<ExampleWheelController>().motionVectorRenderer.material = material;
        Frames(1);
        Press(KeyCode.UpArrow, 1);
        // The motion amount rises with each up press and falls with each down press: 0.1 after one
        // up, 0.25 after three, and 0.1 again after two down.
        Assert.Equal(0.1f, R(material.GetFloat("_MotionAmount")));
        Press(KeyCode.UpArrow, 2);
        Assert.Equal(0.25f, R(material.GetFloat("_MotionAmount")));
        Press(KeyCode.DownArrow, 2);
        Assert.Equal(0.1f, R(material.GetFloat("_MotionAmount")));
    }

    [Fact]
    public void TheHapticsExampleButtonsTriggerEachFeedback()
    {
        new GameObject("Haptics").AddComponent<iOSHapticFeedbackExample>();
        // Each click triggers one feedback, and the example logs them in order.
        StandInGUI.Click("Trigger ImpactHeavy");
        Frames(1);
        StandInGUI.Click("Trigger Failure");
        Frames(2);
        Assert.Equal(new[] { "[Haptics] ImpactHeavy", "[Haptics] Failure" }, EngineHost.Log.FindAll(l => l.StartsWith("[Haptics]")));
    }

    [Fact]
    public void TheFacebookPayExamplePaysAndIsAnsweredUnpaid()
    {
        // The Pay example is found by its assembly-qualified name in the Game assembly and added
        // as a component.
        new GameObject("Pay").AddComponent(Type.GetType("Facebook.Unity.Example.Pay, Game"));
        StandInGUI.Click("Call Pay");
        Frames(3);
        // The payment is answered with a declined error, which the example logs.
        Assert.Contains("[Facebook] error response: Payment declined", EngineHost.Log);
    }

    [Fact]
    public void TheMemoryPluginAsksTheJavaClassAndAnswersZeroWithoutIt()
    {
        // Without the Java class every query answers 0, and the call logs the class and method it
        // tried.
        Assert.Equal(0L, MemoryCheckPlugin.getExternalAvailableSpaceInBytes());
        Assert.Contains(EngineHost.Log, l => l.Contains("com.example.memorycheck.MemoryCheck.getExternalAvailableSpaceInBytes"));
        Assert.Equal(0L, MemoryCheckPlugin.getUsedMemoryInBytes() + MemoryCheckPlugin.getAvailableVirtualMemoryInBytes());
    }
}
