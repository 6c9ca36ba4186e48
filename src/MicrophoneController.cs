using UnityEngine;

public class MicrophoneController : MonoBehaviour
{
	public int recordTime = 3;
	public float sensivity = 100;
	private AudioSource audio;
	
	private float[] samples = new float[256];

	public float Power {get; private set;}
	public bool IsRecord { get; private set; }

	public void StartRecord()
	{
		audio = GetComponent<AudioSource>();
		audio.volume = 0.01f;
		Power = 0;
		IsRecord = true;
		// Records once, without looping, for recordTime seconds at 44.1 kHz, on the default
		// microphone (a null device name), whatever its name.
		audio.clip = Microphone.Start(null, false, recordTime, 44100); 
		// Blocks the main thread until the microphone delivers its first sample.
		while(!(Microphone.GetPosition(null) > 0)){
		}
		audio.Play(); 
	}
	
	void Update()
	{
		if (!Microphone.IsRecording(null))
		{
			if (IsRecord)
				IsRecord = false;
			return;
		}

		audio.GetSpectrumData(samples, 0, FFTWindow.BlackmanHarris);
		// Power holds the peak over the whole recording, not the current level.
		Power = Mathf.Max(GetSpectrByIndex(2), Power);
	}
	
	private float GetSpectrByIndex(int index)
	{
		// Weighting grows with the square of the bin index; the result is clamped to 0..50.
		return Mathf.Clamp(sensivity * samples[index] * (50 + index * index), 0, 50);
	}

}
