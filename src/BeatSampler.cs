/*
 * Turns the playback time of the AudioSource on the object named MAIN into beats at 2.5 per
 * second. Each instance maps beats onto its ascending noteon list: Parameter gives a continuous
 * position between notes, and Play reports the frame a note is passed, using Time.time and
 * prevBeat.
 */
using UnityEngine;
[System.Serializable]
public class BeatSampler {
  private const int bpm = 150;
  /// <summary>
  /// Shared by all instances and looked up on the first AudioTime call.
  /// </summary>
  private static AudioSource audio;
  private int prevBeat = 0;
  private bool parameterSamplingFinished = false;
  public float[] noteon = new float[]{ 0f, 4f };
  public int loopframes = 8;
  public bool loop = true;
  public float supersampling = 1f;
  public static float AudioTime() {
    if (audio == null) {
      audio = GameObject.Find ("MAIN").GetComponent <AudioSource> ();
    }
    return audio.time;
  }
  public static float CurrentParameter() {
    return AudioTime () * 2.5f;
  }
  public static float CurrentParameterRichel() {
    return AudioTime () * 2.5f * 0.25f + 1f;
  }
  public static float CurrentDiscrepancy() {
    return Time.time - AudioTime ();
  }
  public float Parameter() {
    float time = CurrentParameter ();
    if (loop) {
      // Looping.
      time = time % loopframes;
    }
    // With noteon {0, 4}, loopframes 8 and time 6, entry 0 is skipped and the last entry gives
    // (6-4)/(8-4) = 0.5, so the result is 1.5.
    for (int i = 0; i < noteon.Length; ++i) {
      if (time >= noteon [i]) {
        float param;
        if (i == noteon.Length - 1) {
          // End of loop.
          if (loop) {
            param = (time - noteon [i]) / (loopframes - noteon [i]);
          } else {
            // Postloop effect.
            if (parameterSamplingFinished) {
              return -1f;
            } else {
              parameterSamplingFinished = true;
              param = time - noteon [i];
            }
          }
        } else if (time < noteon [i + 1]) {
          // Middle of loop.
          param = (time - noteon [i]) / (noteon [i + 1] - noteon [i]);
        } else {
          continue;
        }
        return (i * supersampling) + ((param * supersampling) % 1);
      }
    }
    return -1f;
  }
  public bool Play() {
    int frame = (int)(Time.time * 2.5f);
    if (loop) {
      frame = frame % loopframes;
    }
    bool trigger = false;
    for (int i = 0; i < noteon.Length; ++i) {
      if (noteon[i] <= frame) {
        // Fires when a note lies after prevBeat and at or before frame (prevBeat 3, frame 4, note
        // 4), or after the loop wraps, for any note at or before the new frame.
        if (prevBeat > frame || noteon[i] > prevBeat) {
          trigger = true;
          break;
        }
      }
    }
    prevBeat = frame;
    return trigger;
  }
}
