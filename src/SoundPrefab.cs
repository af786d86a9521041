/*
 * Asset that maps SFX names to audio clips; GetClip scans the whole list, so a duplicate name
 * returns the last match and an absent one returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Sound{
    public AudioClip clip;
    public SFX name;
}
[CreateAssetMenu]
public class SoundPrefab : ScriptableObject
{
    public List<Sound> clips;
    public AudioClip GetClip(SFX name){
        AudioClip clip = null;
        for(int i =0;i<clips.Count;i++){
            if(name.Equals(clips[i].name)){
                clip = clips[i].clip;
            }
        }
        return clip;
    }
}
