using UnityEngine;

/// <summary>
/// Shakes this object's local position for a moment, then puts it back.
/// </summary>
public class CameraShakeEffect : MonoBehaviour
{
    public float Duration = 0.3f;
    public float Strength = 10f;

    float TimeLeft;
    Vector3 RestPosition;

    public void Shake()
    {
        // A shake during a shake only extends it, so the rest position stays the original one.
        if (TimeLeft <= 0)
            RestPosition = transform.localPosition;
        TimeLeft = Duration;
    }

    void Update()
    {
        if (TimeLeft <= 0)
            return;

        TimeLeft -= Time.deltaTime;
        if (TimeLeft > 0)
            transform.localPosition = RestPosition + new Vector3(Random.Range(-Strength, Strength), Random.Range(-Strength, Strength), 0);
        else
            transform.localPosition = RestPosition;
    }
}
