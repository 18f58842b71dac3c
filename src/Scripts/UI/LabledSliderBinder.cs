/*
 * Binds an ATProgressBar on the same GameObject to a LimitedValue<int> and animates toward it.
 * Each frame the numeric label steps toward CurValue and the fill eases toward RelativeValue.
 * BindWith snaps both at once, so a rebind does not animate, and Update logs an error every frame
 * until a value is bound.
 */
using UnityEngine;
using MelroLor;

public class LabledSliderBinder : MonoBehaviour {

    protected ATProgressBar progressbar;
    protected LimitedValue<int> limitedInt;

    private int currentValue;

    public float AnimationSpeed = 3.0f;

    private void Awake()
    {
        progressbar = GetComponent<ATProgressBar>();
    }

    public void BindWith(LimitedValue<int> value)
    {
        limitedInt = value;
        if (limitedInt != null)
        {
            currentValue = limitedInt.CurValue;
            progressbar.Value = limitedInt.RelativeValue;
            progressbar.LabelText = Formatter.FormatIntWithSeparator(currentValue);
        }
    }

    private void Update()
    {
        if (limitedInt == null)
        {
            Debug.LogError(gameObject.name + " hasn't been bound to limited value", gameObject);
            return;
        }

        // Fraction of the gap closed this frame, capped at 1 so a long frame never overshoots; for
        // example, 3 * 0.016 gives about 0.048.
        float deltaSpeed = Mathf.Min(Time.deltaTime * AnimationSpeed, 1.0f);

        if (currentValue != limitedInt.CurValue)
        {
            if (currentValue < limitedInt.CurValue)
            {
                // Steps by at least 1 so small gaps still close. With a factor of 0.05, a gap of
                // 100 moves 5, while a gap of 10 moves 1 instead of 0.
                currentValue += Mathf.Max((int)((limitedInt.CurValue - currentValue) * deltaSpeed), 1);
            }
            else if (currentValue > limitedInt.CurValue)
            {
                // The downward case mirrors this with at least -1. The truncated fraction of the
                // gap never passes the target.
                currentValue += Mathf.Min((int)((limitedInt.CurValue - currentValue) * deltaSpeed), -1);
            }
            progressbar.LabelText = Formatter.FormatIntWithSeparator(currentValue);
        }

        // Eases while the gap is over 0.01, snaps to the target between 0.001 and 0.01, and leaves
        // smaller differences alone.
        if (Mathf.Abs(limitedInt.RelativeValue - progressbar.Value) > 0.01f)
        {
            progressbar.Value += (limitedInt.RelativeValue - progressbar.Value) * deltaSpeed;
        }
        else if (Mathf.Abs(limitedInt.RelativeValue - progressbar.Value) > 0.001f)
        {
            progressbar.Value = limitedInt.RelativeValue;
        }
    }
}
