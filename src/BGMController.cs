/*
 * Picks and crossfades background music, and also plays world ambience and night insect sounds,
 * all driven by GameController state. Start chooses the end theme, a random base track, or a fixed
 * opening track for a new start. Update fades the music out whenever fight state and the current
 * track's list disagree, then swaps tracks once volume reaches zero. Otherwise it eases volume
 * toward the track's target and picks a new track when one finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds a clip name under the Sound folders in Resources and the volume that Update fades toward.
/// </summary>
[System.Serializable]
public class AudioClipPrefab
{
    public string audioClip;
    public float volume;
}
public class BGMController : MonoBehaviour
{
    public AudioSource gameBGM;
    public AudioSource environmentSound;
    public AudioSource insectSound;
    float nextInsectSoundTime = 0;
    public List<AudioClipPrefab> baseBGM;
    public List<AudioClipPrefab> musicBGM;
    public List<AudioClipPrefab> fightBGM;
    public List<AudioClipPrefab> environmentClips;
    public AudioClipPrefab nowBgm;
    bool fightBGMStarted = false;
    public bool noBgm = false;
    GameController gameController;
    public string endTheme;
    void Start()
    {
        gameController = GetComponent<GameController>();
        // At game end, the end theme loops at full volume and Update leaves the music untouched.
        if (gameController.gameEnd)
        {
            nowBgm = null;
            gameBGM.clip = Resources.Load("Sound/BGM/" + endTheme) as AudioClip;
            gameBGM.volume = 1;
            gameBGM.loop = true;
            gameBGM.Play();
            
        }
        else
        {
            if (!GetComponent<GameStartController>().isNewStart)
            {   //播放BGM
                nowBgm = baseBGM[Random.Range(0, baseBGM.Count())];
                gameBGM.clip = Resources.Load("Sound/BGM/" + nowBgm.audioClip) as AudioClip;
                gameBGM.Play();
            }
            else
            {
                // A new start always opens with the third musicBGM entry.
                nowBgm = musicBGM[2];
                gameBGM.clip = Resources.Load("Sound/BGM/" + nowBgm.audioClip) as AudioClip;
                gameBGM.Play();
            }
        }
        // environmentClips is indexed by world, so it needs an entry for each world.
        environmentSound.clip = Resources.Load("Sound/Environment/" + environmentClips[gameController.nowWorld].audioClip) as AudioClip;
        environmentSound.volume = environmentClips[gameController.nowWorld].volume;
        environmentSound.Play();
    }


    void Update()
    {
        // Night runs from hour 19 through 5 inclusive, across midnight. Because the timer starts
        // at 0, insects sound on the first night frame, then every 8 to 18 seconds.
        if (gameController.hour >= 19 || gameController.hour <= 5)
        {
            nextInsectSoundTime -= Time.deltaTime;
            if (nextInsectSoundTime <= 0)
            {
                nextInsectSoundTime = Random.Range(8f, 18f);
                insectSound.Play();
            }
        }
        if (gameController.gameEnd)
        {

        }
        else
        {
            if (noBgm)
            {
                // Muting only zeroes the volume; the clip keeps playing.
                gameBGM.volume = 0;
            }
            else
            {
                // Entering a fight fades the calm track at 0.5 per second, so from 1 it takes 2
                // seconds. Only at zero does a random fight track start, and the fade-in branch
                // then raises it.
                if (gameController.fighting == true && !fightBGM.Contains(nowBgm))
                {   //播放BGM

                    if (gameBGM.volume > 0)
                    {
                        gameBGM.volume -= Time.deltaTime * 0.5f;
                    }
                    else
                    {
                        nowBgm = fightBGM[Random.Range(0, fightBGM.Count())];
                        gameBGM.clip = Resources.Load("Sound/BGM/" + nowBgm.audioClip) as AudioClip;
                        gameBGM.Play();
                    }
                }
                else if (gameController.fighting == false && fightBGM.Contains(nowBgm))
                {
                    if (gameBGM.volume > 0)
                    {
                        gameBGM.volume -= Time.deltaTime * 0.3f;
                    }
                    else
                    {
                        // After a fight, the music fades at 0.3 per second, then a coin flip
                        // chooses the base or music list.
                        if (Random.Range(0, 2) == 0)
                        {
                            nowBgm = baseBGM[Random.Range(0, baseBGM.Count())];
                        }
                        else
                        {
                            nowBgm = musicBGM[Random.Range(0, musicBGM.Count())];
                        }
                        
                        gameBGM.clip = Resources.Load("Sound/BGM/" + nowBgm.audioClip) as AudioClip;
                        gameBGM.Play();
                    }
                }
                else if (gameBGM.volume < nowBgm.volume)
                {
                    // The 0.01 band above the target keeps the volume from bouncing around it.
                    gameBGM.volume += Time.deltaTime * 0.3f;
                }
                else if (gameBGM.volume > (nowBgm.volume + 0.01f))
                {
                    gameBGM.volume -= Time.deltaTime * 0.3f;
                }
                else if (!gameBGM.isPlaying && Time.timeScale != 0)
                {
                    // Runs when a track has ended while time is not paused. In a fight, another
                    // random fight track starts; otherwise play alternates between the base and
                    // music lists. Contains compares references.
                    if (gameController.fighting == true)
                    {
                        nowBgm = fightBGM[Random.Range(0, fightBGM.Count())];
                        gameBGM.clip = Resources.Load("Sound/BGM/" + nowBgm.audioClip) as AudioClip;
                    }
                    else
                    {
                        if (musicBGM.Contains(nowBgm))
                        {
                            nowBgm = baseBGM[Random.Range(0, baseBGM.Count())];
                            gameBGM.clip = Resources.Load("Sound/BGM/" + nowBgm.audioClip) as AudioClip;
                        }
                        else if (baseBGM.Contains(nowBgm))
                        {
                            nowBgm = musicBGM[Random.Range(0, musicBGM.Count())];
                            gameBGM.clip = Resources.Load("Sound/BGM/" + nowBgm.audioClip) as AudioClip;
                        }
                    }
                    gameBGM.Play();
                }
            }
        }

    }

}
