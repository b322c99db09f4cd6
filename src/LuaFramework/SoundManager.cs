/*
 * Plays looping background music on the manager's own AudioSource, and one-shot or looping effects
 * on pooled GameObjects, routing both through groups of the current AudioMixer. Clips load
 * asynchronously through ResManager and are cached under "abName.assetName". Callers get an
 * effect's hash at once and later use it to query or remove the effect, or receive it in the end
 * callback. The collections created in Start must exist before any playback call, and
 * InitAudioMixer must run before SwitchAudioMixer. One-shot effects are recycled by a coroutine
 * that waits out the clip. While the music fades out, new music requests are deferred and only the
 * latest is kept.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine.Audio;
using DG.Tweening;

namespace LuaFramework {
    public class SoundManager : Manager
    {
        /// <summary>
        /// Receives the loaded clip, or null on failure, together with its "abName.assetName" key
        /// so the receiver can tell whether its request is still current.
        /// </summary>
        public delegate void GetBack(AudioClip clip , string key);
        /// <summary>
        /// Lua function called with an effect's hash after AudioEffectAutoDestroy recycles that
        /// effect.
        /// </summary>
        public LuaFunction m_SoundPlayOverCallBack;

        Dictionary<string, AudioMixer> m_AudioMixerList;
        AudioMixer m_CurrentAudioMixer;
        /// <summary>
        /// Holds at most one music request made during a fade-out; a newer request replaces it.
        /// </summary>
        System.Action m_SwitchBgmEvent;
        /// <summary>
        /// True while FadeOutBGM's tween runs; meanwhile PlayBackSound and PlayBackSoundFadeIn
        /// defer instead of playing.
        /// </summary>
        bool m_FadingBGM;
        private AudioSource m_Audio;
        private Queue<GameObject> m_AudioPool;
        /// <summary>
        /// Effects in play, keyed by their GameObject's GetHashCode; that key is the handle
        /// PlaySound and PlaySoundLoop return.
        /// </summary>
        private Dictionary<int, GameObject> m_SoundEffects;
        private float m_BGMFadeOutTime = 1.0f;
        private float m_BGMFadeInTime = 1.0f;
        /// <summary>
        /// Clip cache keyed by "abName.assetName"; a missing key reads as null through the
        /// Hashtable indexer.
        /// </summary>
        Hashtable sounds = new Hashtable();
        /// <summary>
        /// Key of the most recent music request; load callbacks carrying any other key are dropped.
        /// </summary>
        string backSoundKey = string.Empty;
        private bool m_ChangingBGMVolume = false;
        /// <summary>
        /// 对象池可保存的最大数量，可根据项目类型不同来调节
        /// </summary>
        private int m_PoolMaxLength = 10;
        private bool m_IsPause = false;
        /// <summary>
        /// Running recycle coroutines by effect hash, kept so UnloadAllAudio can stop them.
        /// </summary>
        private Dictionary<int, Coroutine> m_DelayDestroyCoroutine;
        public void InitAudioMixer(string abName, string[] assetNames, LuaFunction callback) {
            m_AudioMixerList = new Dictionary<string, AudioMixer>();
            ResManager.LoadAudioMixer(abName, assetNames, (objs) => {
                // With nothing loaded the Lua callback is never called.
                if (objs.Length == 0) {
                    Debug.LogError("error!no audioMixer loaded!");
                    return;
                }

                for (int i = 0; i < objs.Length; i++) {
                    // Loaded objects are paired with assetNames by index, so the two must be in
                    // the same order; a repeated name throws from Dictionary.Add.
                    m_AudioMixerList.Add(assetNames[i], objs[i] as AudioMixer);
                }
                
                m_CurrentAudioMixer = objs[0] as AudioMixer;
                if (m_Audio != null && m_CurrentAudioMixer != null) {
                    // Music goes to the first group FindMatchingGroups returns for "BGM"; if Start
                    // has not yet created m_Audio, this routing is skipped.
                    m_Audio.outputAudioMixerGroup = m_CurrentAudioMixer.FindMatchingGroups("BGM")[0];
                }

                callback.Call();
            });
        }

        public void SwitchAudioMixer(string sceneName) {
            // On a miss TryGetValue still writes its out argument, so the current mixer becomes
            // null and later effect playback logs the missing-mixer warning.
            if (!m_AudioMixerList.TryGetValue(sceneName,out m_CurrentAudioMixer)) {
                Debug.LogError("尝试加载一个不存在的AudioMixer!尝试加载名称:"+sceneName);
            }
        }

        // Use this for initialization
        void Start() {
            // Creates the collections and the music AudioSource that every playback method relies
            // on.
            m_IsPause = false;
            m_DelayDestroyCoroutine = new Dictionary<int, Coroutine>();
            m_SoundEffects = new Dictionary<int, GameObject>();
            m_Audio = GetComponent<AudioSource>();
            m_AudioPool = new Queue<GameObject>();
            if (m_Audio == null) {
                m_Audio = gameObject.AddComponent<AudioSource>();
            }
        }

        void Add(string key, AudioClip value) {
            // Existing keys and null clips are skipped, so the first clip stored under a key
            // stays.
            if (sounds[key] != null || value == null)
                return;

            sounds.Add(key, value);
        }

        //Get AudioClip from cached list ,can pass sound name
        AudioClip Get(string key) {
            if (sounds[key] == null)
                return null;

            return sounds[key] as AudioClip;
        }

        //Get AudioClip from Assetbundle,must pass Assetbundle's name and sound name
        void Get(string abName,string assetName,GetBack cb) {
            // Example: abName "ui" and assetName "click" give the key "ui.click".
            string key = string.Format("{0}.{1}", abName, assetName);
            // A cached clip reaches cb synchronously, before Get returns; otherwise cb runs when
            // ResManager's load completes.
            if (sounds[key] == null)
            {
                ResManager.LoadAudioClip(abName, assetName, delegate (UnityEngine.Object[] objs)
                {
                    // A failed load still calls cb, with null, and caches nothing, so a later
                    // request tries again.
                    if (objs == null || objs[0] == null)
                    {
                        Debug.LogError("加载声音文件失败，abName:" + abName + ",assetName:" + assetName);
                        cb(null, key);
                        return;
                    }
                    sounds[key] = objs[0];
                    cb(objs[0] as AudioClip, key);     
                });
            }
            else
            {
                cb(sounds[key] as AudioClip, key);
            }
        }

        /// <summary>
        /// Play Backsound with fade
        /// </summary>
        public void PlayBackSoundFadeIn(string abName,string assetName,string mixType) {
            // During a fade-out the request is stored and replayed when the fade completes.
            if(m_FadingBGM) {
                m_SwitchBgmEvent = () => { PlayBackSoundFadeIn(abName, assetName, mixType); };
                return;

            }
            // Set before loading, so that a later music request or StopBackSound makes this load's
            // callback discard its clip.
            backSoundKey = string.Format("{0}.{1}", abName, assetName);
            Get(abName,assetName, delegate (AudioClip clip,string key)
            {
                if (clip == null)
                    return;

                if (key != backSoundKey)
                    return;
                m_Audio.loop = true;
                m_Audio.clip = clip;
                // Starts silent so TweenInBGM can raise the volume from 0 to 1 over
                // m_BGMFadeInTime.
                m_Audio.volume = 0;
                m_Audio.Play();
                // The fade starts with the clip, so a load slower than the fade still fades in.
                TweenInBGM(m_BGMFadeInTime);
            });
        }

        public bool IsBGMPlaying() {
            return m_Audio.isPlaying;
        }

        public void PlayBackSound(string abName,string assetName,string mixType) {
            if (m_FadingBGM) {
                m_SwitchBgmEvent = () => { PlayBackSound(abName, assetName, mixType); };
                return;
            }
            backSoundKey = string.Format("{0}.{1}", abName, assetName);
            Get(abName, assetName, delegate (AudioClip clip, string key)
            {
                if (clip == null)
                    return;

                if (key != backSoundKey)
                    return;
                m_Audio.loop = true;
                m_Audio.clip = clip;
                // Full volume at once, unlike PlayBackSoundFadeIn.
                m_Audio.volume = 1;
                m_Audio.Play();
            });
        }

        public void PauseBackSound() { m_Audio.Pause(); }

        public void ResumeBackSound() { m_Audio.Play(); }

        public void StopBackSound() {
            // Clearing the key makes any music load still in flight discard its clip.
            backSoundKey = string.Empty;
            m_Audio.Stop();
        }

        /// <summary>
        /// The player is registered before its clip loads, so the returned hash is valid at once;
        /// Dictionary.Add throws if that hash is already registered.
        /// </summary>
        private GameObject CreateSoundEffectsItem(Vector3 pos,string assetName)
        {
            //未指定位置时，播放在管理器所在位置
            if (pos == Vector3.zero)
                pos = this.transform.position;

            //从对象池中获取可用音频播放器
            GameObject obj = GetAudioObj(pos, assetName);
            //音效播放列表添加
            m_SoundEffects.Add(obj.GetHashCode(), obj);

            return obj;
        }

        public int PlaySound(string abName,string assetName,string mixType, Vector3 pos = new Vector3()) {
            // int.MinValue is the failure result, and hash keeps it if the exception comes before
            // CreateSoundEffectsItem returns.
            int hash = int.MinValue;

            // The try covers only work done before Get returns, which includes the callback when
            // the clip is cached; a callback after an asynchronous load runs outside it.
            try
            {
                GameObject go = CreateSoundEffectsItem(pos, assetName);
                hash = go.GetHashCode();

                Get(abName, assetName, delegate (AudioClip clip,string key) {

                    // Unity's overloaded null check also treats a destroyed GameObject as null, so
                    // an effect removed during the load is not played.
                    if (go != null)
                    {
                        PlayClipOn(go, assetName, clip, mixType, false);
                        // Only one-shot effects get the auto-recycle coroutine. Looping ones stay
                        // tracked until RemoveSound.
                        // Without a clip the coroutine recycles the player at once, leaving nothing to track.
                        Coroutine autoDestroy = StartCoroutine(AudioEffectAutoDestroy(go, go.name, hash));
                        // The check works because StartCoroutine runs the coroutine synchronously
                        // up to its first yield before returning.
                        if (m_SoundEffects.ContainsKey(hash)) m_DelayDestroyCoroutine.Add(hash, autoDestroy);
                    }
                });
            }
            catch (System.Exception e)
            {

                Debug.LogError(string.Format("音频加载错误,assetName:{0} abName:{1} {2}",assetName,abName,e.Message));
                RemoveSound(hash);
                return int.MinValue;
            }

            return hash;
        }

        /// <summary>
        /// 循环播放
        /// </summary>
        public int PlaySoundLoop(string abName,string assetName,string mixType, Vector3 pos = new Vector3())
        {
            int hash = int.MinValue;

            try
            {
                GameObject go = CreateSoundEffectsItem(pos, assetName);

                hash = go.GetHashCode();
                Get(abName, assetName, delegate (AudioClip clip,string key) {
                    // No recycle coroutine starts here, and only AudioEffectAutoDestroy calls the
                    // end callback, so looping effects never trigger it.
                    if (go != null)
                    {
                        PlayClipOn(go, assetName, clip, mixType, true);
                    }
                });
            }
            catch (System.Exception e)
            {
                Debug.LogError(string.Format("音频加载错误,assetName:{0} abName:{1} {2}", assetName, abName, e.Message));
                RemoveSound(hash);
                return int.MinValue;
            }
            return hash;
        }

        GameObject PlayClipOn(GameObject obj, string objName,AudioClip clip, string mixType,bool isLoop)
        {
            // With no clip nothing plays, but the player stays registered, so a looping effect
            // keeps its hash until RemoveSound.
            if (clip == null)
                return null;
            // mixType names a mixer group; the first match from FindMatchingGroups is used, and
            // indexing [0] throws when no group matches.
            AudioSource audioSource = obj.GetComponent<AudioSource>();
            //是否包含在Mixer设置中
            if (m_CurrentAudioMixer != null)
                audioSource.outputAudioMixerGroup = m_CurrentAudioMixer.FindMatchingGroups(mixType)[0];
            else
                Debug.LogError("警告：音效混合器为空，是否忘记设置？");


            audioSource.clip = clip;
            audioSource.loop = isLoop;
            audioSource.Play();
            return obj;
        }

        /// <summary>
        /// Destroys rather than pools the player. Its recycle coroutine keeps running, but on
        /// finishing it finds the hash gone and neither pools nor calls back.
        /// </summary>
        public void RemoveSound(int hash) {
            if (m_SoundEffects.ContainsKey(hash)) {
                Destroy(m_SoundEffects[hash]);
                m_SoundEffects.Remove(hash);
            }
        }

        /// <summary>
        /// Null once the effect has been recycled or removed.
        /// </summary>
        public AudioSource GetSoundByHash(int hash)
        {
            if (m_SoundEffects.ContainsKey(hash)) {
                return m_SoundEffects[hash].GetComponent<AudioSource>();
            }
            return null;
        }

        private bool MixerExist() {
            if (m_CurrentAudioMixer == null) {
                Debug.LogError("混合器不存在，是否忘了设置？");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 等待音效播放完毕后回收播放器
        /// </summary>
        IEnumerator AudioEffectAutoDestroy(GameObject obj,string name, int hash)
        {
            bool isPause = false;
            //继续游戏的时候，继续播放
            AudioClip clip = obj.GetComponent<AudioSource>().clip;
            if (clip != null)
            {
                // WaitForSeconds counts scaled time, so the clip length is multiplied by
                // timeScale: a 2 s clip at timeScale 0.5 waits 1 scaled second, which is 2 real
                // seconds. timeScale is clamped to at least 0.01.
                yield return new WaitForSeconds((clip.length * (Time.timeScale >= 0.01f ? Time.timeScale : 0.01f)));
            }
            else
            {
                if (m_DelayDestroyCoroutine.ContainsKey(hash))
                    m_DelayDestroyCoroutine.Remove(hash);
            }
            //如果游戏暂停
            while (m_IsPause)
            {
                // While PauseAllSound is in effect this polls each fixed update; after a pause it
                // waits one more full clip length before recycling.
                isPause = true;
                yield return new WaitForFixedUpdate();
            }
            if (isPause && clip != null)
                yield return new WaitForSeconds((clip.length * (Time.timeScale >= 0.01f ? Time.timeScale : 0.01f)));
            // Removed before the end callback, which may play an effect on the player pooled here.
            if (m_DelayDestroyCoroutine.ContainsKey(hash))
                m_DelayDestroyCoroutine.Remove(hash);
            // Only the same player still registered under this hash is pooled; one destroyed by
            // RemoveSound or cleared by UnloadAllAudio is left alone, and no callback fires.
            if (m_SoundEffects.ContainsKey(hash) && m_SoundEffects[hash] == obj)
            {
                m_SoundEffects.Remove(hash);
                AddAudioObj(obj);
                // The Lua callback receives the same hash that PlaySound returned.
                if (m_SoundPlayOverCallBack != null) {
                    m_SoundPlayOverCallBack.Call<int>(hash);
                }
            }
        }

        /// <summary>
        /// Holds a single callback; a new registration replaces the old one.
        /// </summary>
        public void RegisterSoundPlayOverCallBack(LuaFunction callback) {
            m_SoundPlayOverCallBack = callback;
        }

        /// <summary>
        /// Reports registration, not playback: a paused effect counts, while a one-shot whose clip
        /// failed to load is recycled at once and reads false.
        /// </summary>
        public bool IsSoundPlaying(int hash)
        {
            if (m_SoundEffects.ContainsKey(hash))
                return true;
            return false;
        }

        public void PauseAllSound() {
            // The flag holds recycle coroutines in their wait loop; the music source is not
            // paused.
            m_IsPause = true;
            foreach (var sound in m_SoundEffects)
            {
                sound.Value.GetComponent<AudioSource>().Pause();
            }
        }

        public void ResumeAllSound() {
            m_IsPause = false;
            foreach (var sound in m_SoundEffects)
            {
                sound.Value.GetComponent<AudioSource>().Play();
            }
        }

        private void FadeOutBGM() {
            m_FadingBGM = true;
            TweenOutBGM(m_BGMFadeOutTime, () => {
                // The flag is cleared before the stored request runs, so that request plays
                // instead of deferring itself again.
                m_FadingBGM = false;
                if (m_SwitchBgmEvent != null) {
                    m_SwitchBgmEvent();
                    m_SwitchBgmEvent = null;
                }
            });
        }

        public void UnloadAllAudio() {
            // FadeOutBGM only starts a tween, so the music fades out, and any deferred request
            // runs, after this method returns. An exception in any step is logged, and the later
            // steps are left undone.
            try
            {
                // Cleared effects lose their coroutines, so no end callbacks fire for them. Their
                // players and the pooled ones are destroyed. Cached clips are forgotten, so the next
                // request reloads them.
                FadeOutBGM();
                
                foreach (var obj in m_AudioPool)
                    Destroy(obj);
                m_AudioPool.Clear();
                foreach (var item in m_SoundEffects)
                    Destroy(item.Value);
                m_SoundEffects.Clear();
                foreach (var item in m_DelayDestroyCoroutine)
                {
                    StopCoroutine(item.Value);
                }
                m_DelayDestroyCoroutine.Clear();
                sounds.Clear();
            }
            catch (System.Exception e)
            {
                Debug.LogError("UnloadAllAudio Error:"+e.Message);
            }
        }

        public bool CanPlaySoundEffect() {
            string key = "MyPlugins/LuaFramework_SoundEffect";
            // Defaults to 1 when never set, so effects count as enabled unless another value, such
            // as 0, has been stored.
            int keyValue = PlayerPrefs.GetInt(key, 1);
            return keyValue == 1;
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="clip">音源文件</param>
        /// <param name="position">空间坐标位置</param>
        public void Play(AudioClip clip, Vector3 position)
        {
            // Play is the only method here that checks this setting.
            if (!CanPlaySoundEffect())
                return;
            // PlayClipAtPoint plays outside the pool and m_SoundEffects, so this sound gets no
            // hash, and PauseAllSound, RemoveSound and the end callback don't reach it.
            AudioSource.PlayClipAtPoint(clip, position);
        }


        #region 对象池

        /// <summary>
        /// 从对象池中获取可用对象
        /// </summary>
        private GameObject GetAudioObj(Vector3 pos, string objName)
        {
            //如果池中没有对象，就生成对象
            if (m_AudioPool.Count == 0)
            {
                GameObject audioObj = new GameObject("SoundEffect");
                audioObj.AddComponent<AudioSource>();
                audioObj.transform.position = pos;
                audioObj.name = objName;
                return audioObj;
            }
            else
            {
                // A reused player is the same GameObject as before, so its hash, and with it the
                // new handle, repeats an earlier one.
                GameObject audioObj = m_AudioPool.Dequeue();
                audioObj.transform.position = pos;
                audioObj.name = objName;
                return audioObj;
            }
        }

        /// <summary>
        /// 将对象添加到对象池中
        /// </summary>
        private void AddAudioObj(GameObject obj)
        {
            // At most m_PoolMaxLength (10) players wait in the pool; the eleventh one returned is
            // destroyed instead.
            if (m_AudioPool.Count >= m_PoolMaxLength)
            {
                Destroy(obj);
                return;
            }
            obj.name = "AudioNullPool";
            AudioSource audioSource = obj.GetComponent<AudioSource>();
            audioSource.Stop();
            // AudioEffectAutoDestroy reads the clip from the source, so clearing it makes a reused
            // player whose new clip fails to load look clip-less, and it is recycled at once.
            audioSource.clip = null;
            audioSource.outputAudioMixerGroup = null;
            m_AudioPool.Enqueue(obj);
        }

        #endregion

        #region 混合器操作
        public void TweenMixerVolume(string mixType, float targetVolume, float time, LuaFunction callback)
        {
            //True:获取成功 False获取失败
            if (!MixerExist())
                return;
            float sourceVolume = 0;
            // Here mixType is an exposed mixer parameter name; if GetFloat finds none,
            // sourceVolume stays 0.
            m_CurrentAudioMixer.GetFloat(mixType, out sourceVolume);
            // The argument is shifted down by 80: passing 80 tweens to 0, passing 0 tweens to -80.
            targetVolume -= 80f;
            DOTween.To(() =>
            {
                return sourceVolume;
            }, x =>
            {
                sourceVolume = x;
            }, targetVolume, time).OnUpdate(delegate () {

                // Writes the parameter and calls the Lua callback on every tween update, not once
                // at the end.
                m_CurrentAudioMixer.SetFloat(mixType, sourceVolume);
                if(callback!=null) {
                    callback.Call();
                }
            });
        }

        public void TweenOutBGM(float time, System.Action callback) {

            // A local copy is tweened from the current volume to 0 and written to the source on
            // each update; at the end the source stops, then callback runs.
            float sourceVolume = m_Audio.volume;
            float targetVolume = 0;
            DOTween.To(() =>
            {
                return sourceVolume;
            }, x =>
            {
                sourceVolume = x;
            }, targetVolume, time).OnUpdate(delegate () {
                m_Audio.volume = sourceVolume;
            }).OnComplete(delegate () {
                m_Audio.Stop();
                if (callback != null)
                    callback();
            });
        }

        public void TweenInBGM(float time, System.Action callback = null) {
            // Starts the source if it is stopped, then raises the volume from its current value to
            // 1; coming from PlayBackSoundFadeIn that is 0 to 1 over 1 s.
            if (!m_Audio.isPlaying) {
                m_Audio.Play();
            }
            float sourceVolume = m_Audio.volume;
            float targetVolume = 1f;
            DOTween.To(() =>
            {
                return sourceVolume;
            }, x =>
            {
                sourceVolume = x;
            }, targetVolume, time).OnUpdate(delegate () {
                m_Audio.volume = sourceVolume;
            }).OnComplete(delegate () {

                if (callback != null)
                    callback();
            });
        }


        #endregion
    }
}
