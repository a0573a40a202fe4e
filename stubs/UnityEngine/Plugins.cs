// Small working replacements of the plug-ins the scripts call: DOTween's DOMoveX/DOLocalMoveX,
// iTween.ScaleTo and UIUnitFrame_Bar. Written from the scripts' calls; they run on the engine
// stand-in's frames and scaled time.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOMoveX(this Transform target, float endValue, float duration) => MoveX(target, endValue, duration, false);
        public static void DOLocalMoveX(this Transform target, float endValue, float duration) => MoveX(target, endValue, duration, true);

        static void MoveX(Transform t, float to, float duration, bool local)
        {
            float from = local ? t.localPosition.x : t.position.x, elapsed = 0;
            Engine.tickers.Add(() =>
            {
                if (!t) return false;
                elapsed += Time.deltaTime;
                float x = Mathf.Lerp(from, to, duration > 0 ? elapsed / duration : 1);
                if (local) t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
                else t.position = new Vector3(x, t.position.y, t.position.z);
                return elapsed < duration;
            });
        }
    }
}

public class iTween
{
    public enum EaseType { linear, easeOutSine }
    public enum LoopType { none, pingPong }

    /// <summary>Scales to args["scale"] at args["speed"] (units a second), eased and looped as args say.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.localScale, to = (Vector3)args["scale"];
        float duration = Vector3.Distance(from, to) / Convert.ToSingle(args["speed"]);
        bool sine = Equals(args["easeType"], EaseType.easeOutSine), pingPong = Equals(args["loopType"], LoopType.pingPong);
        float elapsed = 0;
        Engine.tickers.Add(() =>
        {
            if (!target) return false;
            if (!target.activeInHierarchy) return true;
            elapsed += Time.deltaTime;
            float p = Math.Min(elapsed / duration, 1);
            target.transform.localScale = Vector3.Lerp(from, to, sine ? (float)Math.Sin(p * Math.PI / 2) : p);
            if (p < 1) return true;
            elapsed = 0;
            (from, to) = (to, from);
            return pingPong;
        });
    }
}

/// <summary>A unit frame's bar: value kept within 0..max.</summary>
public class UIUnitFrame_Bar : MonoBehaviour
{
    float max, current;
    public float value => current;
    public void SetMaxValue(float maxValue) { max = maxValue; SetValue(current); }
    public void SetValue(float v) => current = Mathf.Clamp(v, 0, max);
}
