/*
 * Static helpers for effects: a seeded random value, restarting tweeners, finding the game object
 * a skill targets, and coroutines that return objects to pools after a delay or once their
 * particles have finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;
using MelroLor.PoolImplementations;

public class FXUtils : MonoBehaviour
{
    public FXUtils()
        : base()
    {

    }

    /// <summary>
    /// Returns random value from specified seed using range parametres
    /// </summary>
    /// <param name="seed">Seed.</param>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    public static float RandomRangeWithSeed(int seed, float from, float to)
    {
        // The global Random state is saved and restored, so the seeded draw leaves other random
        // sequences undisturbed. The same seed and range always give the same value, which is how
        // PaperTrajectoryController gets stable values per particle.
        int initSeed = Random.seed;
        Random.seed = seed;
        float result = Random.Range(from, to);
        Random.seed = initSeed;
        return result;
    }

    public static void RestartTweeners(UITweener[] tweeners)
    {
        for (int i = 0, n = tweeners.Length; i < n; ++i)
        {
            RestartTweener(tweeners[i]);
        }
    }

    public static void RestartTweener(UITweener t)
    {
        // Disabling before the reset and re-enabling makes the tweener start again from its from
        // value, even when it is mid-play.
        t.enabled = false;
        t.ResetToBeginning();
        t.enabled = true;
        t.PlayForward();
    }

    /// <summary>
    /// Gets the skill target go.
    /// </summary>
    /// <returns>The skill target go.</returns>
    /// <param name="skill">Skill.</param>
    public static GameObject GetSkillTargetGO(SkillBase skill)
    {
        // A skill that needs no target returns null without logging.
        if (!(skill is TargetRequiredSkill))
        {
            return null;
        }
        GameObject go = null;
        RaidObjectState skillTargetState = (skill as TargetRequiredSkill).CurrentTarget;

        if (skillTargetState != null)
        {
            if (skillTargetState is RaidCreatureState)
            {
                // Creature targets use the component's own game object; lootable targets use their
                // Model.
                go = (skillTargetState as RaidCreatureState).RaidComponent.gameObject;
            }
            else if (skillTargetState is LootableObjectState)
            {
                go = (skillTargetState as LootableObjectState).RaidComponent.Model;
            }
            else
            {
                Debug.LogError("invalid target");
            }
            // go is still null for an unknown target type as well, so that case logs both errors.
            if (null == go)
            {
                Debug.LogError("broken model link");
            }
        }
        else
        {
            Debug.LogError("couldn't get target's state");
        }

        return go;
    }

    /// <summary>
    /// Must be run with StartCoroutine; the object goes back to the pool after delay seconds.
    /// </summary>
    public static IEnumerator CollectObjectCoroutine<T>(ObjectPool<T> pool, T obj, float delay) where T : class
    {
        yield return new WaitForSeconds(delay);
        pool.Adopt(obj);
    }

    public static IEnumerator CollectParticlesCoroutine(ParticleSystemPool pool, ParticleSystem ps)
    {
        // IsAlive(true) includes child systems, so the system is adopted only after the whole
        // effect has finished.
        while (ps.IsAlive(true))
        {
            yield return null;
        }
        pool.Adopt(ps);
    }
}
