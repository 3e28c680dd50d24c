/*
 * Builds a scene of GameObjects and scripted components on the engine stub, then runs it against
 * the wall clock and prints a two-line status of the live objects. Build has to run first: it
 * calls Engine.NewScene to clear any earlier scene, creates and wires every object, and returns a
 * closure that reads their state. Main then steps Engine.Frame with the measured time since the
 * previous step. It calls that closure whenever the whole part of BeatSampler.CurrentParameter
 * changes, and once more on the final frame. Add, Notes, Lamp and Child are small builders that
 * Build and the tests share.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Player {
  static void Main() {
    Func<string> describe = Build();
    Stopwatch clock = Stopwatch.StartNew();
    float last = 0f;
    // beat starts at -1, so the first frame prints unless the parameter then truncates to -1. The
    // cast truncates toward zero, so 3.7 counts as 3 and -0.5 as 0.
    int beat = -1;
    bool playing = true;
    while (playing) {
      // The sleep only paces the loop. Each step's delta comes from the stopwatch, so a late
      // wake-up gives a longer step and the show keeps to the clock.
      Thread.Sleep(16);
      float now = (float)clock.Elapsed.TotalSeconds;
      playing = Engine.Frame(now - last);
      last = now;
      // Engine.Frame returns false once Application.Quit has been called, and the !playing test
      // prints that last state even when the beat number did not change.
      if ((int)BeatSampler.CurrentParameter() != beat || !playing) {
        beat = (int)BeatSampler.CurrentParameter();
        Console.WriteLine(describe());
      }
    }
  }

  public static Func<string> Build() {
    Engine.NewScene();
    var main = new GameObject("MAIN");
    var music = main.AddComponent<AudioSource>();
    music.Play();
    main.AddComponent<EscExit>();
    var clock = main.AddComponent<TextMesh>();
    main.AddComponent<timer>();

    var rig = new GameObject("CameraRig");
    var offset = Child("CameraOffset", rig, new Vector3(0f, 0f, -10f));
    var camera = new GameObject("Camera");
    var shoutouts = Child("Shoutouts", camera, new Vector3(0f, 0f, 6f));
    shoutouts.SetActive(false);
    // Every anonymous member name must match a field of the component, because Engine.Set looks
    // each one up by name. A member written as a bare variable, like shoutouts below, takes the
    // variable's name.
    Add<CameraAnimator01>(rig, new { cameraObject = camera.transform, cameraOffsetNode = offset.transform, rotateYspeed = 12f, tiltMax = 8f });
    var post = new Material { name = "ColorizeAndVignette" };
    Add<ColorizeAndVignette>(camera, new { mat = post });
    Add<CameraAnimator02>(camera, new { rollSpeed = 20f, shoutoutSpeed = -0.2f, shoutoutStartEnd = Notes(64, 16f, 32f), shoutouts });

    var sample = new GameObject("Sample").AddComponent<AudioSource>();
    Add<SamplePlayer>(sample.gameObject, new { settings = Notes(4, 0f, 2f) });
    Add<AudioControl>(sample.gameObject, new { settings = Notes(32, 0f, 8f, 16f), volumes = new[] { 0f, 1f, 0.4f } });

    var surface = new Material { name = "Surface" };
    // whichValue and interpolation are plain strings, which Engine.Set parses by name when the
    // receiving field is an enum. Each nested anonymous object becomes a new instance of the
    // receiving array's element type.
    Add<MaterialAnimator>(new GameObject("Surface"), new {
      target = surface,
      settings = Notes(16, 0f, 4f, 8f, 12f),
      properties = new object[] {
        new { name = "_Glow", whichValue = "FLOAT", interpolation = "LINEAR", fValue = new[] { 0f, 1f, 0.5f, 2f } },
        new { name = "_Tint", whichValue = "COLOR", interpolation = "SPIKE", cValue = new[] { new Color(1f, 0f, 0f), new Color(0f, 0f, 1f), new Color(1f, 1f, 1f) } },
        new { name = "_Steps", whichValue = "INT", interpolation = "NONE", iValue = new[] { 1, 2, 3, 4 } },
        new { name = "_MainTex", whichValue = "TEXTURE", interpolation = "NONE", tValue = new[] { new Texture2D { name = "Stripes" }, new Texture2D { name = "Dots" } } },
      },
    });

    var particles = new GameObject("Particles").AddComponent<ParticleSystem>();
    Add<ParticleColorAnimator>(particles.gameObject, new { settings = Notes(8, 0f, 4f), samples = new[] { new Color(1f, 1f, 1f), new Color(1f, 0.5f, 0f), new Color(0.5f, 0f, 1f) } });

    var spinner = new GameObject("Spinner");
    Add<ActivateAnimation>(spinner, new { targetClip = new AnimationClip { name = "Spin" } });
    var jumper = new GameObject("Jumper");
    var jump = Add<RandomOnNoteOn>(jumper, new { min = new Vector3(-1f, 0f, -1f), max = new Vector3(1f, 2f, 1f), settings = Notes(2, 0f, 1f) });
    Add<ObjectScheduler>(new GameObject("Scheduler"), new { entries = new[] { new { toggle = Notes(16, 0f, 8f), targets = new[] { spinner }, components = new[] { jump } } } });

    var twister = new GameObject("Twister");
    foreach (var point in new[] { Vector3.zero, new Vector3(0f, 6f, 4f), new Vector3(6f, 6f, 8f), new Vector3(6f, 0f, 12f) }) {
      Child("Control", twister, point);
    }
    var drive = new GameObject("Drive");
    for (int i = 0; i < 8; ++i) {
      Child("Driven", drive, Vector3.zero);
    }
    Add<Twister>(twister, new { radius = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(1f, 2f)), drivegroup = drive.transform, progressionSpeed = 0.01f, spread = -0.5f });

    var spot = new GameObject("Spot").AddComponent<Light>();
    var cone = Child("Cone", spot.gameObject, Vector3.zero);
    Add<animatespotintensity>(spot.gameObject, new { speed = 0.05f, max = 3f, cone = cone.transform, coneMax = 2f });

    var message = new GameObject("Message");
    message.AddComponent<TextMesh>().text = "thanks for watching";
    message.SetActive(false);
    Light sun = Lamp("Sun"), sky = Lamp("Sky"), bounce = Lamp("Bounce");
    Add<FinaleAnimator>(new GameObject("Finale"), new { message, sun, sky, bounce, sunIntensity = 1.2f, skyIntensity = 0.6f, bounceIntensity = 0.3f });
    RenderSettings.fogStartDistance = 20f;
    RenderSettings.fogEndDistance = 80f;

    // No line here adds an Animation to spinner or a Camera to camera. These reads find one only
    // if adding ActivateAnimation or ColorizeAndVignette put it there.
    var spin = spinner.GetComponent<Animation>();
    var screen = camera.GetComponent<Camera>().targetTexture;
    // Call this only after at least one Engine.Frame, because the stub Material's getters throw
    // for a property name that was never set. Main calls it only after a frame.
    return () => string.Join(" | ", clock.text.Split('\n'))
      + $" | sample vol {sample.volume:F2} t {sample.time:F2}s | camera tilt {rig.transform.rotation.eulerAngles.x:F1} yaw {rig.transform.rotation.eulerAngles.y:F1}"
      + $" zoom {offset.transform.localPosition.z:F2} roll {camera.transform.localRotation.eulerAngles.z:F0}"
      + $" | shoutouts {(shoutouts.activeSelf ? $"on z {shoutouts.transform.localPosition.z:F2}" : "off")}\n"
      + $"  surface glow {surface.GetFloat("_Glow"):F2} tint {surface.GetColor("_Tint")} steps {surface.GetInt("_Steps")} tex {surface.GetTexture("_MainTex").name}"
      + $" | particles {particles.startColor} | spinner {(spinner.activeSelf ? "on" : "off")} {spin.clip.name} {spin.time:F1}s"
      + $" | jumper {jumper.transform.localPosition}{(jump.enabled ? "" : " (held)")} | twister {drive.transform.GetChild(4).position}"
      + $" | spot {spot.intensity:F2} cone {cone.transform.localScale.x:F2} | fog {RenderSettings.fogStartDistance:F1}-{RenderSettings.fogEndDistance:F1}"
      + $" | sun {sun.intensity:F2} sky {sky.intensity:F2} bounce {bounce.intensity:F2} | {(message.activeSelf ? message.GetComponent<TextMesh>().text : "no message")}"
      + $" | screen {screen.source.name} through {screen.material.name}";
  }

  public static T Add<T>(GameObject obj, object fields) where T : Component => Engine.Set(obj.AddComponent<T>(), fields);

  /// <summary>
  /// Gives an anonymous object with the note-on values and the loop length. Engine.Set turns it
  /// into an instance of whatever type the receiving field has and copies both members across; the
  /// tests apply it straight to a BeatSampler. For example, Notes(8, 2f, 4f) gives noteon {2, 4}
  /// and loopframes 8.
  /// </summary>
  public static object Notes(int loopframes, params float[] noteon) => new { noteon, loopframes };

  public static Light Lamp(string name) => new GameObject(name).AddComponent<Light>();

  /// <summary>
  /// The parent is set before the local position because the parent setter keeps the world position
  /// by rewriting localPosition. In the other order, (0, 0, -10) would end up as a world position
  /// rather than an offset from the parent.
  /// </summary>
  public static GameObject Child(string name, GameObject parent, Vector3 localPosition) {
    var child = new GameObject(name);
    child.transform.parent = parent.transform;
    child.transform.localPosition = localPosition;
    return child;
  }
}
