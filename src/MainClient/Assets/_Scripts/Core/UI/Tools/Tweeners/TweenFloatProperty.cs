/*
 * A UITweener that drives a public float property, chosen by name, on any component through
 * reflection. OnUpdate lerps from from to to by the tween factor and writes the result through a
 * PropertyInfo that is looked up once and cached. The icon effects use it to drive their JumpProp
 * setters.
 */
using UnityEngine;
using System.Reflection;

public class TweenFloatProperty : UITweener
{
    float cachedFloatValue = float.MinValue;

    public float from;

    public float to = 1f;

    public Component component;

    [SerializeField]
    string propertyName;

    public string PropertyName
    {
        get
        {
            return this.propertyName;
        }
        set
        {
            // Changing the name clears the cache, so the next access looks the property up again.
            if (PropertyName != value)
            {
                cachedPropertyInfo = null;
            }
            this.propertyName = value;
        }
    }

    PropertyInfo cachedPropertyInfo = null;

    PropertyInfo propertyInfo
    {
        get
        {
            if (cachedPropertyInfo == null)
            {
                var componentType = component.GetType();
                // GetProperty finds only public properties. A missing name throws a UnityException
                // on the first update, not when the name is assigned.
                cachedPropertyInfo = componentType.GetProperty(PropertyName);
                if (cachedPropertyInfo == null)
                {
                    throw new UnityException(string.Format("property {0} not found in class {1}", PropertyName, componentType.ToString()));
                }
            }
            return cachedPropertyInfo;
        }
    }

    float floatValue
    {
        get
        {
            return (float)propertyInfo.GetValue(component, null);
        }
        set
        {
            propertyInfo.SetValue(component, value, null);
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Mathf.Lerp clamps the factor. With the defaults from 0 and to 1, a factor of 0.25 writes
        // 0.25, so the driven property sees values in 0..1.
        floatValue = Mathf.Lerp(from, to, factor);
    }

    static public TweenFloatProperty Begin(Component component, string propetyName, float delay, float duration, float from, float to)
    {
        // The tweener is added or reused on the target component's own GameObject.
        var tweener = UITweener.Begin<TweenFloatProperty>(component.gameObject, duration);
        tweener.delay = delay;
        tweener.component = component;
        tweener.PropertyName = propetyName;
        tweener.from = from;
        tweener.to = to;

        // A duration of zero or less applies the end value at once and disables the tweener, so no
        // further updates run.
        if (duration <= 0f)
        {
            tweener.Sample(1f, true);
            tweener.enabled = false;
        }
        return tweener;
    }
}
