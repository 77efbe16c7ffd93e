/*
 * Plays named effect clips from the FX resource folder through twelve scene audio sources held in
 * static fields, so any code can call it without an instance. PlayClip finds the sources by object
 * name, then plays either on the first idle pooled source for channel -1 or on a fixed source 8 to
 * 12. GetClipName and StopClip read the same fields and return early until PlayClip has filled
 * them. A stored sfxState of 1 mutes effects: PlayClip and GetClipName return early, while
 * StopClip does not check it.
 */
using UnityEngine;

public class SoundManager: MonoBehaviour
{
	public static float BGM_Volume = 1f;
	/// <summary>
	/// Multiplies every volume PlayClip sets; at 0.5 the pooled sources get 0.35 and source 12 gets
	/// 0.25.
	/// </summary>
	public static float FX_Volume = 1f;
	
  /// <summary>
  /// Sources 1 to 7 form the pool used by channel -1, and 8 to 12 are fixed channels; PlayClip
  /// finds them with GameObject.Find, so objects named SoundSource1 to SoundSource12 must exist or
  /// that lookup throws.
  /// </summary>
  public static AudioSource audiosource1;
  public static AudioSource audiosource2;
  public static AudioSource audiosource3;
  public static AudioSource audiosource4;
  public static AudioSource audiosource5;
  public static AudioSource audiosource6;
  public static AudioSource audiosource7;
  public static AudioSource audiosource8;
  public static AudioSource audiosource9;
  public static AudioSource audiosource10;
  public static AudioSource audiosource11;
  public static AudioSource audiosource12;
  public static bool bSoundOn = false; 
  /// <summary>
  /// Clip from the latest PlayClip; Resources.Load gives null when nothing exists at the path, and
  /// that null is still assigned to the source before Play.
  /// </summary>
  public static AudioClip clip;
  
  /// <summary>
  /// Returns empty when effects are muted, the sources were not looked up yet or the channel has no
  /// clip; an index outside 1 to 12 also gives empty.
  /// </summary>
  public static string GetClipName(int channelIdx)
  {
	if(PlayerPrefs.GetInt("sfxState")== 1)
		return string.Empty;

	// PlayClip looks all the sources up together, so none is there before its first play.
	if (audiosource1 == null)
		return string.Empty;

    // StopClip does not clear clips, so a stopped channel still reports the name of its last clip.
    if (channelIdx == 12 && audiosource12.clip != null)
        return audiosource12.clip.name;

    if (channelIdx == 11 && audiosource11.clip != null)
        return audiosource11.clip.name;

    if (channelIdx == 10 && audiosource10.clip != null)
        return audiosource10.clip.name;
	
	if (channelIdx == 9 && audiosource9.clip != null)
        return audiosource9.clip.name;
	
	if (channelIdx == 8 && audiosource8.clip != null)
        return audiosource8.clip.name;
	
	if (channelIdx == 7 && audiosource7.clip != null)
        return audiosource7.clip.name;
	
	if (channelIdx == 6 && audiosource6.clip != null)
        return audiosource6.clip.name;
	
	if (channelIdx == 5 && audiosource5.clip != null)
        return audiosource5.clip.name;
	
	if (channelIdx == 4 && audiosource4.clip != null)
        return audiosource4.clip.name;
	
	if (channelIdx == 3 && audiosource3.clip != null)
        return audiosource3.clip.name;
	
	if (channelIdx == 2 && audiosource2.clip != null)
        return audiosource2.clip.name;
	
	if (channelIdx == 1 && audiosource1.clip != null)
        return audiosource1.clip.name;
	
    return string.Empty;
  }
  
	/// <summary>
	/// Channels other than -1 and 8 to 12 load the clip but play nothing; sources 1 to 7 are
	/// reachable only through -1.
	/// </summary>
	public static void PlayClip(string clipName, int channelIdx)
	{
		// This return comes before the lookups, so while sfxState is 1 the sources stay null and
		// GetClipName and StopClip keep returning early.
		if(PlayerPrefs.GetInt("sfxState")== 1)
			return;
		
		// A lookup runs only while its field is null, so later calls reuse the cached component; a
		// destroyed source compares equal to null in Unity and is found again by name.
		if (audiosource1 == null)
			audiosource1 = GameObject.Find ("SoundSource1").GetComponent<AudioSource> ();
		
		if (audiosource2 == null)
			audiosource2 = GameObject.Find ("SoundSource2").GetComponent<AudioSource> ();
		
		if (audiosource3 == null)
			audiosource3 = GameObject.Find ("SoundSource3").GetComponent<AudioSource> ();
		
		if (audiosource4 == null)
			audiosource4 = GameObject.Find ("SoundSource4").GetComponent<AudioSource> ();
		
		if (audiosource5 == null)
			audiosource5 = GameObject.Find ("SoundSource5").GetComponent<AudioSource> ();
		
		if (audiosource6 == null)
			audiosource6 = GameObject.Find ("SoundSource6").GetComponent<AudioSource> ();
		
	    if (audiosource7 == null)
	       audiosource7 = GameObject.Find ("SoundSource7").GetComponent<AudioSource> ();
		
		if (audiosource8 == null)
		   audiosource8 = GameObject.Find ("SoundSource8").GetComponent<AudioSource> ();
	    
		if (audiosource9 == null)
		   audiosource9 = GameObject.Find ("SoundSource9").GetComponent<AudioSource> ();
		
		if (audiosource10 == null)
		   audiosource10 = GameObject.Find ("SoundSource10").GetComponent<AudioSource> ();
		
        if (audiosource11 == null)
            audiosource11 = GameObject.Find("SoundSource11").GetComponent<AudioSource>();

        if (audiosource12 == null)
            audiosource12 = GameObject.Find("SoundSource12").GetComponent<AudioSource>();

		// The name is a path under a Resources folder: "button_click" loads "FX/button_click".
		clip = Resources.Load("FX/" + clipName) as AudioClip;

		// The first of sources 1 to 6 that is not playing takes the clip; if all six are busy,
		// source 7 is restarted with it, cutting off its current sound. Pooled effects play at 0.7
		// of FX_Volume.
		if(channelIdx == -1)
		{
			if(!audiosource1.isPlaying)
			{
				audiosource1.volume = 0.7f * FX_Volume;
				audiosource1.clip = clip;
				audiosource1.Play();
			}
			else if(!audiosource2.isPlaying)
			{
				audiosource2.volume = 0.7f * FX_Volume;
				audiosource2.clip = clip;
				audiosource2.Play();
			}
			else if(!audiosource3.isPlaying)
			{
				audiosource3.volume = 0.7f * FX_Volume;
				audiosource3.clip = clip;
				audiosource3.Play();
			}
			else if(!audiosource4.isPlaying)
			{
				audiosource4.volume = 0.7f * FX_Volume;
				audiosource4.clip = clip;
				audiosource4.Play();
			}
			else if(!audiosource5.isPlaying)
			{
				audiosource5.volume = 0.7f * FX_Volume;
				audiosource5.clip = clip;
				audiosource5.Play();
			}
			else if(!audiosource6.isPlaying)
			{
				audiosource6.volume = 0.7f * FX_Volume;
				audiosource6.clip = clip;
				audiosource6.Play();
			}
			else
			{
				audiosource7.volume = 0.7f * FX_Volume;
				audiosource7.clip = clip;
				audiosource7.Play();
			}
		} else if(channelIdx == 8)
		{
			// Each fixed channel restarts its own source even while it plays; 8 uses 0.7 of
			// FX_Volume, 9 to 11 full volume and 12 half.
			audiosource8.volume = 0.7f * FX_Volume;
			audiosource8.clip = clip;
			audiosource8.Play();
		} else if(channelIdx == 9)
		{
			audiosource9.volume = 1f * FX_Volume;
			audiosource9.clip = clip;
			audiosource9.Play();
		}
		else if (channelIdx == 10)
		{
			audiosource10.volume = 1f * FX_Volume;
			audiosource10.clip = clip;
			audiosource10.Play();
		}
        else if (channelIdx == 11)
        {
            audiosource11.volume = 1f * FX_Volume;
            audiosource11.clip = clip;
            audiosource11.Play();
        }
        else if (channelIdx == 12)
        {
            audiosource12.volume = 0.5f * FX_Volume;
            audiosource12.clip = clip;
            audiosource12.Play();
        }
	}

	/// <summary>
	/// Sets volume to zero as well as stopping; PlayClip always sets the volume again, so a later
	/// play is not silent. Before the first PlayClip nothing plays, so there is nothing to stop.
	/// </summary>
	public static void StopClip(int channelIdx)
	{
		if (audiosource1 == null)
			return;

        // Each index matches at most one block, and one outside 1 to 12 changes nothing.
        if (channelIdx == 12)
        {
            audiosource12.volume = 0f;
            audiosource12.Stop();
        }

        if (channelIdx == 11)
        {
            audiosource11.volume = 0f;
            audiosource11.Stop();
        }
        
        if (channelIdx == 10)
		{
			audiosource10.volume = 0f;
			audiosource10.Stop();
		}
		
		if (channelIdx == 9)
		{
			audiosource9.volume = 0f;
			audiosource9.Stop();
		}
		
		if (channelIdx == 8)
		{
			audiosource8.volume = 0f;
			audiosource8.Stop();
		}
	
		if (channelIdx == 7)
		{
			audiosource7.volume = 0f;
			audiosource7.Stop();
		}
		
		if (channelIdx == 6)
		{
			audiosource6.volume = 0f;
			audiosource6.Stop();
		}

		if (channelIdx == 5)
		{
			audiosource5.volume = 0f;
			audiosource5.Stop();
		}
		
		if (channelIdx == 4)
		{
			audiosource4.volume = 0f;
			audiosource4.Stop();
		}
		
		if (channelIdx == 3)
		{
			audiosource3.volume = 0f;
			audiosource3.Stop();
		}
		
		if (channelIdx == 2)
		{
			audiosource2.volume = 0f;
			audiosource2.Stop();
		}
		
		if (channelIdx == 1)
		{
			audiosource1.volume = 0f;
			audiosource1.Stop();
		}
	}
}
