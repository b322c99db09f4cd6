/*
 * Static helpers that let Lua scripts start DOTween tweens on Unity transforms, UI elements and
 * plain numbers, returning the Tweener so the caller can chain more settings onto it or kill it.
 * Most helpers build one tween and then attach an optional Lua completion function, converted with
 * ToDelegate into a TweenCallback. The numeric helpers drive values through getter and setter
 * closures. Some read and write slot 1 of a Lua table, some parse and rewrite a Text's string, and
 * some keep a captured local and pass each step to a Lua callback. No state is shared between
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using LuaInterface;
using Object = UnityEngine.Object;

namespace LuaFramework
{
    public class AnimHelper
    {
        /// <summary>
        /// Tweens the value in slot 1 of a Lua table (Lua arrays start at 1) toward targetNum over
        /// t seconds. The getter converts whatever the slot holds to a string and parses it as a
        /// float. The slot must therefore hold something like 3 or "3.5", or Parse throws.
        /// </summary>
        public static Tweener AniDoSmoothFloat(LuaTable sourceNum, float targetNum, float t)
        {
            var tweenValue = DOTween.To(() =>
            {
                return System.Single.Parse(System.Convert.ToString(sourceNum[1]));
            },
            x =>
            {
                sourceNum[1] = x;
            }, targetNum, t);
            return tweenValue;
        }

        /// <summary>
        /// Integer form of the Lua-table tween. The slot is read with Int32.Parse, so a stored 2.5
        /// fails to parse. The callback is converted without a null check, so a Lua function must
        /// be passed.
        /// </summary>
        public static Tweener DoSmoothInt(LuaTable sourceNum, int targetNum, float t, LuaFunction callback)
        {
            var tweenValue = DOTween.To(() =>
            {
                return System.Int32.Parse(System.Convert.ToString(sourceNum[1]));
            },
            x =>
            {
                sourceNum[1] = x;
            }, targetNum, t).OnComplete(callback.ToDelegate<TweenCallback>());
            return tweenValue;
        }

        public static Tweener DoSmoothFloatUpdate(float sourceNum, float targetNum, float t, LuaFunction callback, LuaFunction complete_callback = null)
        {
            // The tween reads and writes the captured sourceNum local, not the caller's variable.
            // Lua sees the intermediate values only through the update callback, which receives
            // the current value on every tween update.
            var tweenValue = DOTween.To(() => { return sourceNum; }, x => { sourceNum = x; }, targetNum, t);
            TweenCallback updateCallback = delegate ()
            {
                if (callback != null)
                {
                    callback.Call(sourceNum);
                }
            };

            tweenValue.OnUpdate(updateCallback);

            // The completion callback is optional; a null update callback is also skipped.
            if (complete_callback != null)
            {
                tweenValue.OnComplete(complete_callback.ToDelegate<TweenCallback>());
            }

            return tweenValue;
        }

        //平滑显示数值文本的辅助dotween
        public static Tweener DoSmoothText(Text sourceNum, int targetNum, float t, LuaFunction callback)
        {
            // Starts from the integer the Text currently shows, so its text must parse as a plain
            // integer such as "120". A grouped number like "1,200" makes int.Parse throw. Each
            // step writes the value back with x.ToString(). The callback is required.
            var tweenValue = DOTween.To(() =>
            {
                return int.Parse(sourceNum.text);
            },
            x =>
            {
                sourceNum.text = x.ToString();
            }, targetNum, t).OnComplete(callback.ToDelegate<TweenCallback>());
            return tweenValue;
        }

        /// <summary>
        /// Same captured-local pattern as DoSmoothFloatUpdate, but for ints. Here the update
        /// callback is required and there is no completion hook.
        /// </summary>
        public static Tweener DoSmoothInt(int sourceNum, int targetNum, float t, LuaFunction callback)
        {
            var tweenValue = DOTween.To(() =>
            {
                return sourceNum;
            },
            x =>
            {
                sourceNum = x;
            }, targetNum, t);
            TweenCallback updateCallback = delegate ()
            {
                callback.Call(sourceNum);
            };

            tweenValue.OnUpdate(updateCallback);
            return tweenValue;
        }

        public static Tweener DoSmoothNumTextWithComma(Text sourceNum, int targetNum, float t, LuaFunction callback)
        {
            var tweenValue = DOTween.To(() =>
            {
                // AllowThousands lets "1,200" read as 1200. The setter writes back with "N0",
                // which groups thousands and drops decimals, so 1200 becomes "1,200" under the
                // current culture.
                return int.Parse(sourceNum.text, System.Globalization.NumberStyles.AllowThousands);
            },
            x =>
            {
                sourceNum.text = x.ToString("N0");
            }, targetNum, t).OnComplete(callback.ToDelegate<TweenCallback>());
            return tweenValue;
        }

        public static Tweener DoSmoothPath(GameObject go, Vector3[] pos, float time, float delay, bool withEase, LuaFunction callback)
        {
            // Moves go along a Catmull-Rom curve through the pos waypoints in full 3D, with path
            // resolution 5 and a blue gizmo for the editor preview. The ease is then picked by
            // withEase: InOutSine for a soft start and stop, or Linear for constant speed. The
            // start waits delay seconds.
            var tweenValue = go.transform.DOPath(pos, time, PathType.CatmullRom, PathMode.Full3D, 5, Color.blue).OnComplete(callback.ToDelegate<TweenCallback>()).SetEase(Ease.Linear).SetDelay(delay);
            if (withEase)
            {
                tweenValue.SetEase(Ease.InOutSine);
            }
            else
            {
                tweenValue.SetEase(Ease.Linear);
            }

            return tweenValue;
        }

        /// <summary>
        /// Moves to (x, y, z) at constant speed. isLocal chooses a position relative to the parent
        /// instead of a world position.
        /// </summary>
        public static Tweener Move(GameObject go, float x, float y, float z, float t, bool isLocal, LuaFunction callBack)
        {
            Tweener tweenValue = null;
            if (isLocal)
            {
                tweenValue = go.transform.DOLocalMove(new Vector3(x, y, z), Useless(t)).SetEase(DG.Tweening.Ease.Linear);
            }
            else
            {
                tweenValue = go.transform.DOMove(new Vector3(x, y, z), Useless(t)).SetEase(DG.Tweening.Ease.Linear);
            }

            if (callBack != null)
            {
                tweenValue.OnComplete(callBack.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        /// <summary>
        /// Same as Move, but InOutSine makes the motion speed up from the start and slow into the
        /// end.
        /// </summary>
        public static Tweener MoveEase(GameObject go, float x, float y, float z, float t, bool isLocal, LuaFunction callBack)
        {
            Tweener tweenValue = null;
            if (isLocal)
            {
                tweenValue = go.transform.DOLocalMove(new Vector3(x, y, z), Useless(t)).SetEase(DG.Tweening.Ease.InOutSine);
            }
            else
            {
                tweenValue = go.transform.DOMove(new Vector3(x, y, z), Useless(t)).SetEase(DG.Tweening.Ease.InOutSine);
            }

            if (callBack != null)
            {
                tweenValue.OnComplete(callBack.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        /// <summary>
        /// DOScale always targets localScale, whatever isLocal says.
        /// </summary>
        public static Tweener Scale(GameObject go, float x, float y, float z, float t, bool isLocal, LuaFunction callBack)
        {
            Tweener tweenValue = null;
            if (isLocal)
            {
                tweenValue = go.transform.DOScale(new Vector3(x, y, z), Useless(t));
            }
            else
            {
                tweenValue = go.transform.DOScale(new Vector3(x, y, z), Useless(t));
            }

            if (callBack != null)
            {
                tweenValue.OnComplete(callBack.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        public static Tweener DoColor(SpriteRenderer render, Color color, float time, LuaFunction callback)
        {
            // Tweens the full color, alpha included.
            Tweener tweenValue = render.DOColor(color, time);
            if (callback != null)
            {
                tweenValue.OnComplete(callback.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        public static Tweener DoScaleLoop(GameObject go, float scale, float time, int loopCnt, LuaFunction callback)
        {
            Tweener tweenValue = go.transform.DOScale(scale, time);
            // Loops only when loopCnt is above 1 or negative, and DOTween treats -1 as infinite.
            // Yoyo plays forward and then back, so 2 grows and then shrinks back. With infinite
            // loops OnComplete never fires.
            if (loopCnt > 1 || loopCnt < 0)
            {
                tweenValue.SetLoops(loopCnt, LoopType.Yoyo);
            }
            if (callback != null)
            {
                tweenValue.OnComplete(callback.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        public static Tweener ScrollToX(RectTransform scrollContent, float targetX, float time, LuaFunction callback)
        {
            // anchoredPosition is a struct, so a copy is taken once. The setter changes only x and
            // writes the whole vector back. This keeps y at its value from when the tween was
            // created, even if something else moves the content meanwhile.
            Vector2 pos = scrollContent.anchoredPosition;
            var tweenValue = DOTween.To(() => pos.x, x =>
            {
                pos.x = x;
                scrollContent.anchoredPosition = pos;
            }, targetX, time);
            if (callback != null)
            {
                tweenValue.OnComplete(callback.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        public static Tweener ScrollToY(RectTransform scrollContent, float targetY, float time, LuaFunction callback)
        {
            // Mirror of ScrollToX for the y axis; x stays at its starting value.
            Vector2 pos = scrollContent.anchoredPosition;
            var tweenValue = DOTween.To(() => pos.y, y =>
            {
                pos.y = y;
                scrollContent.anchoredPosition = pos;
            }, targetY, time);
            if (callback != null)
            {
                tweenValue.OnComplete(callback.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        public static Tweener SlideTo(Slider slider, Text text, float target, float time, LuaFunction callback)
        {
            // target is a percentage, so 75 becomes a slider value of 0.75, and the slider is
            // expected to run from 0 to 1. On each update the label shows the rounded percentage:
            // 0.756 gives "76%". Passing false turns off snapping, so the value stays fractional.
            var tweenValue = slider.DOValue(target/100, time, false).OnUpdate(delegate ()
            {
                if (text != null)
                {
                    double value = System.Math.Round(slider.value * 100.0f);
                    text.text = value + "%";
                }
            });

            if (callback != null)
            {
                tweenValue.OnComplete(callback.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        /// <summary>
        /// Like Move, but takes a ready Vector3, keeps DOTween's default ease, and waits delay
        /// seconds before starting.
        /// </summary>
        public static Tweener DelayMove(GameObject go, Vector3 to, float duration, float delay, bool isLocal, LuaFunction callback)
        {
            Tweener tweenValue = null;
            if (isLocal)
            {
                tweenValue = go.transform.DOLocalMove(to, duration).SetDelay(delay);
            }
            else
            {
                tweenValue = go.transform.DOMove(to, duration).SetDelay(delay);
            }

            if (callback != null)
            {
                tweenValue.OnComplete(callback.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        public static Tweener DoFade(Image image, float to, float duration, LuaFunction callback)
        {
            // Only the alpha changes (0 is transparent, 1 is opaque); RGB is left as it is.
            Tweener tweenValue = image.DOFade(to, duration);
            if (callback != null)
            {
                tweenValue.OnComplete(callback.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        public static Tweener DoFadeText(Text text, float to, float duration, LuaFunction callback)
        {
            Tweener tweenValue = text.DOFade(to, duration);

            if (callback != null)
            {
                tweenValue.OnComplete(callback.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        /// <summary>
        /// Fading the CanvasGroup fades all of its children together. A delay of zero or less
        /// starts the fade at once.
        /// </summary>
        public static Tweener DoCanvasGroupFade(CanvasGroup canvasGroup, float to, float duration, float delay, LuaFunction callback)
        {
            Tweener tweenValue = canvasGroup.DOFade(to, duration);
            if (delay > 0)
            {
                tweenValue.SetDelay(delay);
            }

            if (callback != null)
            {
                tweenValue.OnComplete(callback.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }


        public static Tweener rotate(GameObject go, float x, float y, float z, float t, bool isLocal, LuaFunction callBack)
        {
            Tweener tweenValue = null;
            if (isLocal)
            {
                // FastBeyond360 lets angles above 360 make full turns instead of taking the
                // shortest route, so z = 720 spins twice.
                tweenValue = go.transform.DOLocalRotate(new Vector3(x, y, z), Useless(t), RotateMode.FastBeyond360);
            }
            else
            {
                tweenValue = go.transform.DORotate(new Vector3(x, y, z), Useless(t), RotateMode.FastBeyond360);
            }

            if (callBack != null)
            {
                tweenValue.OnComplete(callBack.ToDelegate<TweenCallback>());
            }
            return tweenValue;
        }

        /// <summary>
        /// Returns t unchanged; the move, scale and rotate helpers pass their durations through it.
        /// </summary>
        private static float Useless(float t)
        {
            return t;
        }
    }
}
