/*
 * Serializable animation setup data. Each entry holds an id, an animation type, an on/off flag,
 * animation and trigger names, and a list of external events, each with a type, an index, a time
 * in seconds and a name.
 */
using System.Collections.Generic;

[System.Serializable]
public class AnimationConfigModel
{
    public string idName;
    public ConfigAnimation.ANIMATION_TYPE visual;
    public bool useAnimation;
    public string animation;
    public string trigger;
    [UnityEngine.SerializeField]
    public List<ExternalEvent> eventsList;

    [System.Serializable]
    public class ExternalEvent
    {
        public ConfigAnimation.TYPE_EVENT typeEvent;
        public int index;
        public float secondsTime;
        public string name;
    }
}
