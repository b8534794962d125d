/*
 * Holds the sound on/off flag, restores it in Awake from the PlayerPrefs key SoundOn (on when the
 * key is missing), and flips and saves it on each SoundEvent. On load the label is rewritten only
 * when the stored value is off; otherwise the prefab's own text stays.
 */
using UnityEngine;
using UnityEngine.UI;
public class Sound : MonoBehaviour
{
    public bool sound_on = false;
    public static Sound instinct;
    Text sound_text;
    private void Awake()
    {
        instinct = this;
        sound_text = GetComponentInChildren<Text>();
        if (PlayerPrefs.HasKey("SoundOn"))
        {
            if (PlayerPrefs.GetInt("SoundOn") == 1)
            {
                sound_on = true;
            }
            else
            {
                sound_on = false;
                sound_text.text = "关闭音乐";
            }
        }
        else
        {
            sound_on = true;
        }
    }
    public void SoundEvent()
    {
        if (sound_on)
        {
            sound_on = false;
            PlayerPrefs.SetInt("SoundOn", 0);
            sound_text.text = "关闭音乐";
        }
        else
        {
            sound_on = true;
            PlayerPrefs.SetInt("SoundOn", 1);
            sound_text.text = "开启音乐";
        }
        // Writes the preference to disk now instead of leaving it until the application quits.
        PlayerPrefs.Save();
    }
}
