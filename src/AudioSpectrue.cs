/*
 * Turns the playing audio into a row of animated bars. Init clones the bar template, and Play then
 * runs on a repeating timer, reads the spectrum into samples and sends each bar a height and color
 * value. Awake takes its source from Sound and stores the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioSpectrue:MonoBehaviour
{
    public static AudioSpectrue instance;

    public AudioSource myAudioSource;
    public AAudioShape aAudioShape;

    List<AAudioShape> audioShapes=new List<AAudioShape>();

    public AnmSampleType anmSampleType;

    private float[] samples;
    public SampleRate sampleRate = SampleRate.S64;
    private int shapeStep = 1;
    private int sampleInt = 64;

    public int audioShapeAnmNum = 32;
    public float anmDistance = 1f;

    public float updataTime = 0.1f;
    public float camSizeRate = 1f;

    void Awake()
    {
        instance = this;
        myAudioSource = Sound.instances.m_bgSound;
    }

    void Start()
    {
        // The default of 1 becomes 0.2, the size multiplier passed to every PlayScale call.
        camSizeRate = camSizeRate / 5f;
        Init();
    }

    void Init(AudioSource audio=null)
    {
        sampleInt = (int)sampleRate;

        for (int i = 0; i < audioShapeAnmNum - 1; i++)
        {
            GameObject go = Instantiate(aAudioShape.gameObject);
            go.transform.SetParent(transform);
            audioShapes.Add(go.GetComponent<AAudioShape>());
            // Centers the row: with 32 bars requested, 31 are made at x from -16 to 14 times
            // anmDistance.
            go.transform.localPosition = new Vector3(i - audioShapeAnmNum / 2, 0, 0) * anmDistance;
        }

        samples = new float[(int)sampleRate];
        // Bins per bar by integer division, so 64 samples over 31 bars gives 2.
        shapeStep = (int)sampleRate / audioShapes.Count;

        SetAudioSource(audio);

        InvokeRepeating("Play",0.1f, updataTime);
    }

    public void SetAudioSource(AudioSource audio)
    {
        if (audio != null)
        {
            myAudioSource = audio;
        }
    }

    public void Play()
    {
        myAudioSource.GetSpectrumData(samples, 0, FFTWindow.BlackmanHarris);

        if (anmSampleType == AnmSampleType.Average)
        {
            PlayAverage();
        }
        else
        {
            PlayRandom();
        }
    }

    void PlayRandom()
    {
        for (int i = 0; i < audioShapeAnmNum - 1; i++)
        {
            float count = Mathf.Log10(samples[i * shapeStep]);
            // Log10 of a bin below 1 is negative, so 0.01 gives -2 and a value of 40; louder bins
            // give larger values.
            count = (-1 / count) * 100 - 10;
            audioShapes[i].PlayScale(count, camSizeRate);
            audioShapes[i].DoColor(count);
        }
    }

    void PlayAverage()
    {
        // With 64 samples and a step of 2, this runs 31 times, matching the bar count.
        for (int i = 0; i < sampleInt / shapeStep - 1; i++)
        {
            float count = 0;
            for (int x = i * shapeStep; x < (i + 1) * shapeStep; x++)
            {
                count += Mathf.Log10(samples[x]);
            }
            count /= shapeStep;
            count = (-1 / count) * 100 - 10;

            audioShapes[i].PlayScale(count, camSizeRate);
            audioShapes[i].DoColor(count);
        }
    }
}
