/*
 * xUnit tests that run single show components, and then the whole Player scene, through the engine
 * stub, and check what they do to objects, lights, materials, text and audio. Every test starts
 * from a fresh scene with a playing AudioSource on an object named MAIN. Seek and At set its time
 * from a beat number at 2.5 beats per second. RunTo steps 20 ms frames until
 * BeatSampler.CurrentParameter reaches a value, and RunToQuit steps until Engine.Frame reports
 * quitting. Components are built with Player's Add and Notes, so their anonymous member names must
 * match the component fields.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Player;

public class ShowTests {
  private readonly AudioSource music;

  /// <summary>
  /// xUnit builds a new instance for every test, so this constructor resets the shared static
  /// Engine state before each test.
  /// </summary>
  public ShowTests() {
    Engine.NewScene();
    music = new GameObject("MAIN").AddComponent<AudioSource>();
    music.Play();
  }

  static T Add<T>(object fields) where T : Component => Player.Add<T>(new GameObject(typeof(T).Name), fields);

  /// <summary>
  /// Each 0.02 s frame moves the music by 0.05 beats at 2.5 beats per second, so RunTo stops at
  /// most one step past the target.
  /// </summary>
  static void RunTo(float beat) {
    while (BeatSampler.CurrentParameter() < beat) {
      Engine.Frame(0.02f);
    }
  }

  static void RunToQuit() {
    // 10000 frames of 1/60 s make about 167 s, which is more than the 152.4 s that beat 381 needs
    // at 2.5 beats per second. The loop normally ends earlier, when Frame returns false.
    for (int i = 0; i < 10000 && Engine.Frame(1f / 60f); ++i) {}
  }

  /// <summary>
  /// Frame ticks the AudioSource before any Update runs, so scripts see beat / 2.5 + deltaTime. For
  /// example, Seek(345f, 0.25f) sets 138 s, and scripts read 138.25 s, which is beat 345.625. With
  /// the default delta of 0, Time.time does not move.
  /// </summary>
  void Seek(float beat, float deltaTime = 0f) {
    music.time = beat / 2.5f;
    Engine.Frame(deltaTime);
  }

  /// <summary>
  /// Samples without running a frame, so no tick is added and the time is exactly beat / 2.5.
  /// </summary>
  float At(BeatSampler sampler, float beat) {
    music.time = beat / 2.5f;
    return sampler.Parameter();
  }

  [Fact]
  public void AudioControlFollowsTheKeysThroughAWindowAndHoldsOutside() {
    var source = Add<AudioControl>(new { settings = Notes(8, 2f, 4f), volumes = new[] { 0.2f, 1f } }).gameObject.AddComponent<AudioSource>();
    RunTo(1f);
    Assert.Equal(0.2f, source.volume);
    // The volume is set by hand while the music is still before the first note-on at beat 2, and
    // the check at beat 1.5 expects the component to leave it unchanged.
    source.volume = 0.9f;
    RunTo(1.5f);
    Assert.Equal(0.9f, source.volume);
    RunTo(3f);
    // At beat 3 the window from 2 to 4 is half done, so the volume sits halfway between the two
    // keys: 0.2 + 0.8 × 0.5 = 0.6.
    Assert.Equal(0.6f, source.volume, 0.03f);
  }

  [Fact]
  public void SamplePlayerRestartsTheSampleOnANoteOn() {
    var sample = Add<SamplePlayer>(new { settings = Notes(4, 1f) }).gameObject.AddComponent<AudioSource>();
    RunTo(0.9f);
    Assert.False(sample.isPlaying);
    RunTo(1.5f);
    Assert.True(sample.isPlaying);
    Assert.InRange(sample.time, 0f, 0.25f);
  }

  [Fact]
  public void MaterialAnimatorAppliesTheFirstKeyThenEachModeAndHoldsPastTheLastKey() {
    var mat = new Material();
    var textures = new[] { new Texture2D(), new Texture2D() };
    Add<MaterialAnimator>(new { target = mat, settings = Notes(8, 1f, 5f), properties = new object[] {
      new { name = "i", whichValue = "INT", interpolation = "LINEAR", iValue = new[] { 0, 3 } },
      new { name = "f", whichValue = "FLOAT", interpolation = "SPIKE", fValue = new[] { 0f, 8f } },
      new { name = "v", whichValue = "VECTOR", interpolation = "LINEAR", vValue = new[] { new Vector4(), new Vector4(2f, 4f, 6f, 8f) } },
      new { name = "c", whichValue = "COLOR", interpolation = "NONE", cValue = new[] { new Color(1f, 0f, 0f), new Color(0f, 0f, 1f) } },
      new { name = "t", whichValue = "TEXTURE", tValue = textures } } });
    Seek(0.5f);
    Assert.Equal(0f, mat.GetVector("v").w);
    // Beat 3 is halfway through the window from 1 to 5, so the linear vector reaches w = 4 of 8.
    // The NONE colour and the texture keep their first keys.
    Seek(3f);
    Assert.Equal(1, mat.GetInt("i"));
    Assert.Equal(2f, mat.GetFloat("f"), 0.001f);
    Assert.Equal(4f, mat.GetVector("v").w, 0.001f);
    Assert.Equal(1f, mat.GetColor("c").r);
    Assert.Same(textures[0], mat.GetTexture("t"));
    // Beat 7 is past the last note-on at 5, and every mode is expected to hold its last key.
    Seek(7f);
    Assert.Equal(3, mat.GetInt("i"));
    Assert.Equal(8f, mat.GetFloat("f"));
    Assert.Equal(1f, mat.GetColor("c").b);
    Assert.Same(textures[1], mat.GetTexture("t"));
  }

  [Fact]
  public void ParticleColorAnimatorBlendsTheSamples() {
    var particles = Add<ParticleColorAnimator>(new { settings = Notes(8, 2f, 4f), samples = new[] { new Color(0f, 0f, 0f), new Color(1f, 1f, 1f) } }).gameObject.AddComponent<ParticleSystem>();
    Seek(3f);
    Assert.Equal(0.5f, particles.startColor.g, 0.001f);
  }

  [Fact]
  public void ObjectSchedulerTogglesTargetsAndComponentsOnANoteOn() {
    var target = new GameObject("Target");
    var light = target.AddComponent<Light>();
    Add<ObjectScheduler>(new { entries = new[] { new { toggle = Notes(4, 1f), targets = new[] { target }, components = new[] { light } } } });
    RunTo(1.1f);
    Assert.False(target.activeSelf || light.enabled);
    RunTo(5.1f);
    Assert.True(target.activeSelf && light.enabled);
  }

  [Fact]
  public void ActivateAnimationPlaysTheClipAgainOnReenable() {
    var activate = Add<ActivateAnimation>(new { targetClip = new AnimationClip { name = "Spin" } });
    RunTo(1f);
    Assert.Equal("Spin", activate.animation.clip.name);
    Assert.True(activate.animation.isPlaying && activate.animation.time > 0f);
    activate.gameObject.SetActive(false);
    Engine.Frame(0.02f);
    activate.gameObject.SetActive(true);
    // Animation ticks run before any OnEnable in a Frame. A time of exactly 0 therefore means the
    // clip was restarted during this frame's script calls.
    Engine.Frame(0.02f);
    Assert.Equal(0f, activate.animation.time);
  }

  [Fact]
  public void RandomOnNoteOnMovesInsideStartPlusMinMax() {
    var jumper = Add<RandomOnNoteOn>(new { min = -Vector3.one, max = Vector3.one, settings = Notes(4, 1f) }).transform;
    // The position is set before any frame runs, so it is already in place when Start is called on
    // the first Frame. The allowed range 9 to 11 is 10 ± 1, from min and max.
    jumper.localPosition = new Vector3(10f, 0f, 0f);
    RunTo(0.5f);
    Assert.Equal(10f, jumper.localPosition.x);
    RunTo(1.1f);
    Assert.NotEqual(10f, jumper.localPosition.x);
    Assert.InRange(jumper.localPosition.x, 9f, 11f);
  }

  [Fact]
  public void CameraAnimator01ReparentsTheCameraThenTiltsSpinsAndZooms() {
    var camera = new GameObject("Camera").transform;
    camera.localPosition = new Vector3(0f, 0f, -5f);
    var rig = new GameObject("Rig");
    var offset = Child("Offset", rig, new Vector3(0f, 0f, -10f)).transform;
    Player.Add<CameraAnimator01>(rig, new { cameraObject = camera, cameraOffsetNode = offset, rotateYspeed = 90f, tiltMax = 10f });
    RunTo(1f);
    Assert.Same(offset, camera.parent);
    // The camera starts at world z -5 and the offset sits at world z -10, so keeping the world
    // position on reparenting gives local z 5.
    Assert.Equal(5f, camera.localPosition.z, 0.001f);
    Assert.Equal(10f * Mathf.Sin(BeatSampler.CurrentParameter() * 0.5f), rig.transform.rotation.eulerAngles.x, 0.01f);
    Assert.Equal(90f * Time.time, rig.transform.rotation.eulerAngles.y, 0.1f);
    Assert.InRange(offset.localPosition.z, -24f, -10.5f);
  }

  [Fact]
  public void CameraAnimator02RollsAndShowsThenHidesTheShoutouts() {
    var shoutouts = Child("Shoutouts", new GameObject("Camera"), new Vector3(0f, 0f, 5f));
    shoutouts.SetActive(false);
    Player.Add<CameraAnimator02>(shoutouts.transform.parent.gameObject, new { rollSpeed = 90f, shoutoutSpeed = -10f, shoutoutStartEnd = Notes(8, 1f, 2f), shoutouts });
    RunTo(1.1f);
    Assert.Equal(90f * Time.time, shoutouts.transform.parent.rotation.eulerAngles.z, 0.1f);
    Assert.True(shoutouts.activeSelf);
    Assert.Equal(4.75f, shoutouts.transform.localPosition.z);
    RunTo(2.1f);
    Assert.False(shoutouts.activeSelf);
  }

  [Fact]
  public void TwisterPlacesDrivenChildrenOnTheCurveThroughItsFirstFourChildren() {
    var twister = new GameObject("Twister");
    twister.transform.position = new Vector3(0f, 0f, 5f);
    foreach (var point in new[] { Vector3.zero, new Vector3(0f, 4f, 0f), new Vector3(4f, 4f, 0f), new Vector3(4f, 0f, 0f) }) {
      Child("Control", twister, point);
    }
    var drive = new GameObject("Drive");
    for (int i = 0; i < 3; ++i) {
      Child("Driven", drive, Vector3.zero);
    }
    Player.Add<Twister>(twister, new { radius = new AnimationCurve(new Keyframe(0f, 0f)), drivegroup = drive.transform, progressionSpeed = 1f, spread = 0f });
    for (int i = 0; i < 50; ++i) {
      Engine.Frame(0.02f);
    }
    // The point (2, 3) is the cubic Bézier of (0,0), (0,4), (4,4) and (4,0) at t = 0.5: x = (3·4 +
    // 4) / 8 = 2 and y = (3·4 + 3·4) / 8 = 3. The z value of 5 comes from the twister's world
    // position. Child 2 is expected at t = 1, which is the last control point.
    Assert.True((drive.transform.GetChild(1).position - new Vector3(2f, 3f, 5f)).sqrMagnitude < 1e-4f);
    Assert.True((drive.transform.GetChild(2).position - new Vector3(4f, 0f, 5f)).sqrMagnitude < 1e-4f);
  }

  [Fact]
  public void SpotIntensityRampsToMaxScalesTheConeThenGoes() {
    var spot = Lamp("Spot");
    var cone = Child("Cone", spot.gameObject, Vector3.zero).transform;
    Player.Add<animatespotintensity>(spot.gameObject, new { speed = 10f, max = 2f, cone, coneMax = 3f });
    Seek(0.125f, 0.1f);
    Assert.Equal(1.5f, cone.localScale.x, 0.001f);
    RunTo(1f);
    Assert.Equal(2f, spot.intensity);
    // Destroy takes effect at the end of a Frame by removing the component from its object's list,
    // so a null from GetComponent shows the component removed itself.
    Assert.Null(spot.GetComponent<animatespotintensity>());
  }

  [Fact]
  public void FinaleAnimatorStartsAfterBeat346() {
    var message = new GameObject("Message");
    message.SetActive(false);
    Light sun = Lamp("Sun"), sky = Lamp("Sky"), bounce = Lamp("Bounce");
    Add<FinaleAnimator>(new { message, sun, sky, bounce, sunIntensity = 1f, skyIntensity = 0.5f, bounceIntensity = 0.1f });
    Seek(345f, 0.25f);
    Assert.False(message.activeSelf);
    // NewScene zeroes the fog, and a new stub Light starts at intensity 0, so the sum stays 0
    // while nothing has run.
    Assert.Equal(0f, RenderSettings.fogStartDistance + sun.intensity);
    Seek(347f, 0.25f);
    Engine.Frame(0.25f);
    Assert.True(message.activeSelf);
    Assert.Equal(4f, RenderSettings.fogEndDistance);
    Assert.Equal(new[] { 0.5f, 0.5f, 0.1f }, new[] { sun.intensity, sky.intensity, bounce.intensity });
  }

  [Fact]
  public void ColorizeAndVignetteDrawsTheFrameThroughItsMaterial() {
    var post = new Material();
    var screen = Add<ColorizeAndVignette>(new { mat = post }).GetComponent<Camera>().targetTexture;
    Engine.Frame(0.02f);
    Assert.Same(post, screen.material);
    // Frame passes OnRenderImage a texture named after the camera's object, which this class's Add
    // helper named after the component type.
    Assert.Equal("ColorizeAndVignette", screen.source.name);
  }

  [Fact]
  public void EscExitQuitsOnEscape() {
    Add<EscExit>(new { });
    Assert.True(Engine.Frame(0.02f));
    // Release marks Escape as released for one frame only, because Frame clears the set at its
    // end.
    Input.Release(KeyCode.Escape);
    Assert.False(Engine.Frame(0.02f));
  }

  [Fact]
  public void TimerShowsBeatParameterRichelAndDiscrepancy() {
    var text = music.gameObject.AddComponent<TextMesh>();
    music.gameObject.AddComponent<timer>();
    Seek(10f);
    Assert.Equal($"10 : 10\n{3.5f}\n{-4f}", text.text);
  }

  [Fact]
  public void ParameterFollowsTheNoteWindows() {
    var sampler = Engine.Set(new BeatSampler(), Notes(8, 2f, 4f));
    // The expected values read as the window index plus the fraction through it. Beat 3 is halfway
    // from 2 to 4, giving 0.5, and beat 6 is halfway from 4 to the loop end at 8, giving 1.5. Beat
    // 11 wraps to 3, giving 0.5, and beat 1, before the first note, gives -1.
    Assert.Equal(-1f, At(sampler, 1f));
    Assert.Equal(0.5f, At(sampler, 3f), 0.001f);
    Assert.Equal(1.5f, At(sampler, 6f), 0.001f);
    Assert.Equal(0.5f, At(sampler, 11f), 0.001f);
    var supersampled = Engine.Set(new BeatSampler(), new { noteon = new[] { 0f, 4f }, supersampling = 2f });
    Assert.Equal(0.5f, At(supersampled, 3f), 0.001f);
    Assert.Equal(2.5f, At(supersampled, 5f), 0.001f);
    var once = Engine.Set(new BeatSampler(), new { noteon = new[] { 0f, 4f }, loop = false });
    Assert.Equal(1.5f, At(once, 4.5f), 0.001f);
    Assert.Equal(-1f, At(once, 4.6f));
  }

  [Fact]
  public void PlayFiresOnceOnANotesBeatAndAgainWhenTheLoopWraps() {
    var sampler = Engine.Set(new BeatSampler(), Notes(4, 0f, 2f));
    var fired = new List<int>();
    while (Time.time < 3.9f) {
      Engine.Frame(0.02f);
      if (sampler.Play()) {
        fired.Add((int)(Time.time * 2.5f));
      }
    }
    // Time.time and the music time both start at 0 and advance by the same 0.02 s, so Time.time ×
    // 2.5 is the beat. Over 9.75 beats the loop of 4 begins at 0, 4 and 8. No fire is expected for
    // the note at beat 0 of the first pass.
    Assert.Equal(new[] { 2, 4, 6, 8 }, fired);
  }

  [Fact]
  public void PlayerShowQuitsByItselfAtBeat381WithTheMessageShown() {
    Build();
    RunToQuit();
    // The 0.05-wide range allows one 1/60 s step past 381, which is about 0.042 beats. Find
    // returns only objects active in the hierarchy, so a match means the message was shown.
    Assert.InRange(BeatSampler.CurrentParameter(), 381f, 381.05f);
    Assert.NotNull(GameObject.Find("Message"));
  }
}
