/*
 * Scales a target transform along an animation curve. Activation plays the curve forward from 0 to
 * 1 and deactivation plays it backward from 1 to 0, each relative to the scale captured in Awake.
 * Starting either direction stops the other, so reversing midway restarts from that curve's end
 * rather than from the current point.
 */
using UnityEngine;
using System.Collections;

public class ShrinkTrap : Trap
{
    public AnimationCurve curve;
    [Tooltip("(Optional) Target a transform different from the one this trap is attached to")]
    public Transform targetObject;
    [Tooltip("(Optional) Will cause it to grab the first collider it can within range")]
    public bool overlapGrab;

    private Vector3 originScale;
    private Vector3 newScale;
    [Tooltip("Multiplies the curve's value as it's applied to the targeted property")]
    [Range(0.1f, 100)]
    public float curveMagnitudeScale = 1;

    [Tooltip("Multiplies the progression of time through the curve, which by default takes 1 second. Setting this to 2, for example, will make the evaluation take 0.5 seconds.")]
    [Range(0.1f, 10)]
    public float curveTimeScale = 1;

    [Header("SCALE PARAMETERS")]
    [Tooltip("When scaling, will only scale on the ticked axis.")]
    public bool scaleX = true;
    [Tooltip("When scaling, will only scale on the ticked axis.")]
    public bool scaleY = true;
    [Tooltip("When scaling, will only scale on the ticked axis.")]
    public bool scaleZ = true;

    void Awake ()
    {
        if (targetObject == null)
        {
            targetObject = transform;
        }

        // overlapGrab replaces any assigned target with the first collider found within 0.05
        // units, if there is one.
        if (overlapGrab)
        {
            GetTarget();
        }

        // The starting scale is recorded once, so each curve value multiplies this baseline and
        // never compounds.
        originScale = targetObject.transform.localScale;
    }

    public override void Activate ()
    {
        base.Activate();
        StopAllCoroutines();
        StartCoroutine(CurveIn());
    }

    IEnumerator CurveIn ()
    {
        float t = 0f;
        while(t < 1f)
        {
            EvaluateCurve(t);
            // Curve time advances by curveTimeScale per second, so a value of 2 finishes in about
            // half a second.
            t += Time.deltaTime * curveTimeScale;
            yield return null;
        }
        // The final evaluation at exactly 1 makes the last frame land on the curve's end value
        // even when t overshot.
        EvaluateCurve(1f);
    }

    public override void Deactivate ()
    {
        base.Deactivate();
        StopAllCoroutines();
        StartCoroutine(CurveOut());
    }

    IEnumerator CurveOut ()
    {
        float t = 1f;
        while(t > 0f)
        {
            EvaluateCurve(t);
            t -= Time.deltaTime * curveTimeScale;
            yield return null;
        }
        EvaluateCurve(0f);
    }

    void EvaluateCurve (float t)
    {
        newScale = originScale;
        if(scaleX)
        {
            // Each ticked axis becomes origin × curve value × magnitude, e.g. origin 2, curve 0.5
            // and magnitude 1 give 1; unticked axes keep their origin value.
            newScale.x = originScale.x * curve.Evaluate(t) * curveMagnitudeScale;
        }
        if (scaleY)
        {
            newScale.y = originScale.y * curve.Evaluate(t) * curveMagnitudeScale;
        }
        if (scaleZ)
        {
            newScale.z = originScale.z * curve.Evaluate(t) * curveMagnitudeScale;
        }

        if(targetObject != null)
        {
            targetObject.localScale = newScale;
        }
    }

    void GetTarget()
    {
        Collider[] hits = Physics.OverlapSphere(transform.position, 0.05f);
        if (hits.Length == 0)
        {
            return;
        }
        targetObject = hits[0].transform;
    }
}
