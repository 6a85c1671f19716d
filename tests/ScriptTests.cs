using System.Numerics;
using UnityEngine;
using Xunit;

// One class, so the tests share the stand-in's scene one after another; each leaves it empty.
public class ScriptTests {
    [Fact]
    public void SphereSpikesShrinksSplitsAndSpeedsTimeUpThenCollapses() {
        var sphere = new GameObject();
        var material = sphere.AddComponent<Renderer>().material;
        sphere.AddComponent<modsphere>();
        // childCount counts objects in the scene whose parent is this transform, so this loop runs
        // until four have been parented to the sphere.
        while (sphere.transform.childCount < 4) {
            Player.Frame(1 / 60f);
        }
        Assert.Equal(.5f, material.GetFloat("_screen_pos_multiplier"));
        Assert.Equal(new Vector4(5), material.GetVector("_sphere_count"));
        Assert.Equal(new Vector3(.5f), sphere.transform.localScale);
        float fastest = 1;
        while (Player.Frame(1 / 60f)) {
            fastest = Math.Max(fastest, Time.timeScale);
        }
        Assert.InRange(fastest, 1.72f, 1.74f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PlaneFadesOverAMinuteAndStaysAtZero() {
        var plane = new GameObject();
        var material = plane.AddComponent<Renderer>().material;
        plane.AddComponent<planemod>();
        // Each call is a single frame of the given length, so 10 and then 50 seconds make 60 in
        // all; the third call checks that alpha stays at zero after that.
        Player.Frame(10);
        Assert.Equal(1, material.GetFloat("_alpha"), 3);
        Player.Frame(50);
        Assert.Equal(0, material.GetFloat("_alpha"));
        Player.Frame(10);
        Assert.Equal(0, material.GetFloat("_alpha"));
        Application.Quit();
    }

    [Fact]
    public void StartPlaysEverySphereUntilTheRootQuits() {
        var output = new StringWriter();
        // Debug.Log writes through Console.WriteLine, so each logged message lands here as one
        // line.
        Console.SetOut(output);
        ExampleScene.Main();
        var lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        // 255 is 3 × 85, so together with the counts below, every logged line must be one of these
        // three names.
        Assert.Equal(255, lines.Length);
        foreach (var name in new[] { "SpikeUp", "ScaleDown", "Split" }) {
            Assert.Equal(85, lines.Count(line => line == name));
        }
    }
}
