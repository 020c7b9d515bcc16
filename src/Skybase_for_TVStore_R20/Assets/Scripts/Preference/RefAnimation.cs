/*
 * Maps an animation type to one or more female and male clip-name pairs. The constructor adds the
 * row's own pair, and set_clips can append more. The accessors return the first pair or a
 * uniformly random one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RefAnimation
{
    public RefAnimation(Hashtable row)
    {
        anim_type = (ANIMATION_TYPE)CTableManager.find_matched_type(row, "animation_type", ANIMATION_TYPE.NONE);
        clips = new List<AnimClip>();

        var clip = new AnimClip(CTableManager.get_data(row, "female").ToString(), 
                                CTableManager.get_data(row, "male").ToString());
        clips.Add(clip);
    }

    public ANIMATION_TYPE anim_type { get; private set; }
    public List<AnimClip> clips { get; private set; }

    /// <summary>
    /// Throws when index is outside the list. The default of 0 is always valid, because the
    /// constructor adds one clip.
    /// </summary>
    public AnimClip get_clips(int index = 0)
    {
        return clips[index];
    }

    /// <summary>
    /// Adds a pair without replacing any existing one, so later random picks can return it.
    /// </summary>
    public void set_clips(string female, string male)
    {
        clips.Add(new AnimClip(female, male));
    }

    /// <summary>
    /// The integer Random.Range excludes Count, so every clip, including index 0, can be picked.
    /// </summary>
    public string female(bool random = false)
    {
        if (random)
        {
            int index = UnityEngine.Random.Range(0, clips.Count);
            return clips[index].female;
        }

        return clips[0].female;
    }

    public string male(bool random = false)
    {
        if (random)
        {
            int index = UnityEngine.Random.Range(0, clips.Count);
            return clips[index].male;
        }

        return clips[0].male;
    }

    public class AnimClip
    {
        public string female;
        public string male;

        public AnimClip(string female, string male)
        {
            this.female = female;
            this.male = male;
        }
    }
}
