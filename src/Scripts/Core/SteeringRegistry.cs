/*
 * Keeps every raid object under an int key and runs the client-side simulation over them.
 * UpdateLogic ticks each object, and the RegisterInput overloads queue local inputs with rising
 * ids. OnSerializeOngoingData and OnDeserializeOngoingData exchange those inputs and per-object
 * state in a fixed field order. After a server update, RecievedInputs holds the server's inputs
 * followed by any local inputs the server has not yet acknowledged, and PredictServerState replays
 * them in fixed steps from the server timestamp up to the present. Init must run after the objects
 * are registered. It builds collisions, hooks the boss, and sets the flag that gates ticking,
 * prediction and object deserialization; StopGame clears that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lidgren.Network;
using UnityEngine;
using PNet;

namespace MelroLor
{
    public class SteeringRegistry : Dictionary<int, RaidBaseState>
    {
        public static readonly bool UNFOLDED_ROOMS  = false;

        /// <summary>
        /// Accumulates Time.deltaTime on each Update and fires its callback once the total exceeds
        /// the interval, passing the total and then resetting it to zero. With interval 1 and
        /// frames of 0.6, the second frame fires with 1.2, and the extra 0.2 is not carried over.
        /// Stop is permanent, because nothing sets isRunning back to true.
        /// </summary>
        private class SimpleFrameTimer
        {
            private float timeSinceLastEvent;
            private float interval;
            private Action<float> timerEvent;
            private bool isRunning = true;

            public SimpleFrameTimer(float timerInterval, Action<float> tickEvent)
            {
                interval = timerInterval;
                timerEvent = tickEvent;
            }

            public void Stop()
            {
                isRunning = false;
            }

            public void Update()
            {
                if (isRunning)
                {
                    timeSinceLastEvent += Time.deltaTime;
                    if (timeSinceLastEvent > interval)
                    {
                        timerEvent(timeSinceLastEvent);
                        timeSinceLastEvent = 0;
                    }    
                }
            }
        }

        //---

        public readonly float DATA_SYNC_FREQUENCY = 1f;
        /// <summary>
        /// Holds local inputs in ascending id order until the server acknowledges them. They are
        /// re-sent on each serialize and replayed again after each server update.
        /// </summary>
        public LinkedList<InputData> CurrentInputs = new LinkedList<InputData>();
        /// <summary>
        /// Holds the replay queue for PredictServerState, which consumes it from the front by
        /// timestamp and clears it when finished.
        /// </summary>
        public LinkedList<InputData> RecievedInputs = new LinkedList<InputData>();

		public static readonly bool	SMOOTH_MOVEMENT	    = true;
        public static readonly bool	CALCULATE_STEERING  = true;

        private List<SimpleFrameTimer> timers = new List<SimpleFrameTimer>();

        public CollisionSystem Collisions;

        public RaidCharacterState MainCharacter;

        public RaidMonsterState EvilHero;

        public GridPathFinder PathFinder;

        /// <summary>
        /// Built from Values on the first read and then cached, so objects added to or removed from
        /// the dictionary afterwards are not reflected here, and Separation and prediction see the
        /// old list.
        /// </summary>
        public List<RaidObjectState> RaidObjects
        {
            get
            {
                if (raidObjects == null)
                {
                    raidObjects = new List<RaidObjectState>();
                    foreach (RaidBaseState obj in Values)
                    {
                        if (obj is RaidObjectState)
                        {
                            raidObjects.Add(obj as RaidObjectState);
                        }
                    }
                }
                return raidObjects;
            }
        }

        public SteeringRegistry(RaidContext context)
        {
            raidContext = context;
            PathFinder  = new GridPathFinder(context);
        }

        
        /// <summary>
        /// Appends an input that already carries its id and raises latestInputId to it. It does not
        /// advance nextInputId.
        /// </summary>
        public void RegisterInput(InputData input)
        {
            UpdateLatestInput(input.Id);
            CurrentInputs.AddLast(input);
        }

        /// <summary>
        /// Keeps the highest input id seen, which OnSerializeOngoingData writes first as the
        /// acknowledged id.
        /// </summary>
        public void UpdateLatestInput(int id)
        {
            latestInputId = Mathf.Max(latestInputId, id);
        }

        /// <summary>
        /// Each overload stamps the input with the current UTC time, returns the id it used and
        /// then increments the counter, so ids start at 1 and strictly increase.
        /// </summary>
        public int RegisterInput(SlimMath2d.Vector2 target)
        {
            CurrentInputs.AddLast(new InputData(nextInputId, TimeManager.CurrentUtcTime, target));
            return nextInputId++;
        }

        public int RegisterInput(RaidBaseState target)
        {
            CurrentInputs.AddLast(new InputData(nextInputId, TimeManager.CurrentUtcTime, target.ObjectKey));
            return nextInputId++;
        }
        

        public int RegisterInput(ESkillType skill)
        {
            CurrentInputs.AddLast(new InputData(nextInputId, TimeManager.CurrentUtcTime, skill));
            return nextInputId++;
        }

        public int RegisterInput(bool acceleration)
        {
            CurrentInputs.AddLast(new InputData(nextInputId, TimeManager.CurrentUtcTime, acceleration));
            return nextInputId++;
        }

        public bool ShouldReactOnServerUpdates { get { return initialized; } }

        /// <summary>
        /// Predicts current runned game according to server state recieved update
        /// </summary>
        /// <param name="serverTime">server current time. Updates come with timestamp.</param>
        public void PredictServerState(long serverTime)
        {
            // Before Init, or after StopGame, server updates are ignored and RecievedInputs keeps
            // its contents.
            if (!ShouldReactOnServerUpdates)
            {
                return;
            }

            // The present time is captured once, so the replay stops at the moment of the call. If
            // serverTime is already at or past it, no step runs.
            long time = TimeManager.CurrentUtcTime;            

            TimeManager.PredictionOffset = serverTime - time;
            // Each pass is one simulation step, and the server timestamp advances by 30 clock
            // units per 0.03 tick. For example, with serverTime 95 units behind, steps run at
            // offsets -95, -65, -35 and -5, and the loop exits when serverTime reaches 25 units
            // past the present.
            while (serverTime < time)
            {
                // During each step, PredictionOffset is set to the gap between simulated and real
                // time. The input loop below compares timestamps against
                // TimeManager.CurrentUtcTime while this offset is set.
                TimeManager.PredictionOffset = serverTime - time;
                //Perform inputs
                //We have to synchronize all input according to timestamps
                //Currently we simply call them just at update moment, not in exact moment when they should happen
                //In case of large speed and large latency server state will differ from client state significantly
                while(RecievedInputs.First != null && RecievedInputs.First.Value.Timestamp <= TimeManager.CurrentUtcTime)
                {
                    InputData input = RecievedInputs.First.Value;

                    // Starts as true, so skill and acceleration inputs are always removed from the
                    // queue. A point or target input that returns false stays at the head, blocks
                    // later inputs for this step, and is retried on the next step.
                    bool inputResult = true;
                    switch (input.Type)
                    {
                        case InputData.EInputType.Point:
                            inputResult = MainCharacter.UserMovementInput(input.Point, ref input.Id, true);
                            break;
                        case InputData.EInputType.Target:
                            int rId = input.RaidTargetId;
                            RaidBaseState targetState;
                            // An unknown key leaves targetState null, and the movement input
                            // receives null.
                            TryGetValue(rId, out targetState);
                            inputResult = MainCharacter.UserMovementInput(targetState as RaidObjectState, ref input.Id, true);
                            break;
                        case InputData.EInputType.Skill:
                            MainCharacter.UserSkillInput(input.Skill, ref input.Id, true);
                            break;
                        case InputData.EInputType.Acceleration:
                            MainCharacter.UserAccelerationInput(input.Acceleration, ref input.Id, true);
                            break;
                    }

                    if (inputResult)
                    {
                        RecievedInputs.RemoveFirst();
                    }
                    else
                    {
                        break;
                    }
                }

                List<RaidObjectState> objects = RaidObjects;
                for (int i = 0; i < objects.Count; ++i)
                {
                	RaidObjectState obj = objects[i];
                    // Every object advances by the same fixed 0.03 per step, whatever the frame
                    // time.
                    obj.WorldSimulationTick(0.03f);
                }

                serverTime = serverTime + 30;
            }

            // The offset is reset, and any input not yet consumed is discarded, whether it was
            // still blocked or not yet due.
            TimeManager.PredictionOffset = 0;

            RecievedInputs.Clear();
        }

        public void Init()
        {
            // Static collisions are built from the context's registry only when a context was
            // supplied. Otherwise Collisions starts empty.
            Collisions = new CollisionSystem();

            if (raidContext != null)
            {
                Collisions.GenerateStaticCollisions(raidContext.Registry);
            }            

            // Looks for monsters of type HumanHeroMonster. Each match gets the damage handler, but
            // EvilHero ends up referring to the last one enumerated.
            foreach (KeyValuePair<int, RaidBaseState> regObj in this)
            {
                if (regObj.Value.ObjectKind == EObjectKind.Monster)
                {
                    RaidMonsterState monState = regObj.Value as RaidMonsterState;
                    if ((monState != null)
                        && (monState.ObjectType == EDungeonObjectType.HumanHeroMonster))
                    {
                        EvilHero = monState;
                        EvilHero.OnGotDamage += EvilHeroGotDamageHandler;
                    }
                }

            }

            initialized = true;
        }

        /// <summary>
        /// Acts only once the boss is dead. It then starts unfolding every door in the registry,
        /// unsubscribes so the doors are opened only once, and logs the death.
        /// </summary>
        private void EvilHeroGotDamageHandler(RaidCreatureState attacker, int damage, RaidObjectState sender)
        {
            if (EvilHero.IsDead)
            {
                foreach (KeyValuePair<int, RaidBaseState> regObj in this)
                {
                    RaidDoorState door = regObj.Value.ObjectKind == EObjectKind.Door ? regObj.Value as RaidDoorState : null;
                    if(door != null)
                    {
                        door.StartUnfoldProcess();
                    }
                }

                EvilHero.OnGotDamage -= EvilHeroGotDamageHandler;
                LogEvilHeroDiedEvent();
            }
        }

        /// <summary>
        /// Ensures the analytics event is sent at most once per registry, even if the handler runs
        /// more than once.
        /// </summary>
        bool eventSent = false;
        private void LogEvilHeroDiedEvent()
        {
            if (!eventSent)
            {
                eventSent = true;
                ApplicationManager.Instance.AnalyticsApi.LogRaidEvent("Raid boss died", null);
            }
        }


        /// <summary>
        /// A value of -1 means no input has been seen yet. It is below every id, since ids start at
        /// 1.
        /// </summary>
        private int latestInputId = -1;
        /// <summary>
        /// Reads, in this order: the acknowledged input id, the game time, the input count, the
        /// inputs, and then, only when initialized, an object count followed by a key and payload
        /// per object. This must mirror OnSerializeOngoingData. The game time is returned even when
        /// reading stops early.
        /// </summary>
        public virtual long OnDeserializeOngoingData(NetIncomingMessage message)
        {
			IntSerializer.Instance.OnDeserialize(message);
            int currentInputId = IntSerializer.Instance.Value;

            LongSerializer.Instance.OnDeserialize(message);
            long gameTime = LongSerializer.Instance.Value;

            RecievedInputs.Clear();
            IntSerializer.Instance.OnDeserialize(message);
            int currentInputCount = IntSerializer.Instance.Value;
            // Each input takes at least one bit, so a count larger than the bits left cannot be
            // valid. Reading stops here, and RecievedInputs is left empty.
            if (currentInputCount > message.LengthBits - message.Position)
            {
                Debug.LogError(String.Format("Trying to deserialize invalid input count {0}", currentInputCount));
                return gameTime;
            }
            for (int i = 0; i < currentInputCount; ++i)
            {
                InputData input = new InputData();
                input.OnDeserialize(message);
                RecievedInputs.AddLast(input);
            }

            // Drops local inputs the server has acknowledged. Because CurrentInputs is in
            // ascending id order, stopping at the first higher id is enough.
            while (CurrentInputs.First != null && CurrentInputs.First.Value.Id <= currentInputId)
            {
                CurrentInputs.RemoveFirst();
            }

            // Unacknowledged local inputs are queued after the server's inputs, so prediction
            // reapplies them on top of the server state.
            foreach (InputData input in CurrentInputs)
            {
                RecievedInputs.AddLast(input);
            }         

            // When not initialized, the per-object section is left unread in the message.
            if (ShouldReactOnServerUpdates)
            {
                for (int i = IntSerializer.Deserialize(message); i > 0; --i)
                {
                    IntSerializer.Instance.OnDeserialize(message);
                    int key = IntSerializer.Instance.Value;
                    // Each object reads its own payload, so an unknown key makes the rest of the
                    // message unreadable, and reading stops.
                    if (this.ContainsKey(key))
                    {
                        this[key].OnDeserializeOngoingData(message);
                    }
					else
					{
						Debug.LogError(String.Format("Trying to deserialize invalid {0} with key {1}", ContainsKey(key) ? this[key] : null, key));
						return gameTime;
					}
                }
            }

            return gameTime;
        }

        /// <summary>
        /// Writes the highest received input id as the acknowledgment and the current time as the
        /// game time. It then writes all pending local inputs, followed by every registered object
        /// as a key and its payload.
        /// </summary>
        public virtual void OnSerializeOngoingData(ref NetOutgoingMessage message)
        {
            IntSerializer.Instance.Update(latestInputId).OnSerialize(message);

            LongSerializer.Instance.Update(TimeManager.CurrentUtcTime).OnSerialize(message);

            IntSerializer.Instance.Update(CurrentInputs.Count).OnSerialize(message);

            foreach (InputData input in CurrentInputs)
            {
                input.OnSerialize(message);
            }

            IntSerializer.Instance.Update(Count).OnSerialize(message);
            foreach (KeyValuePair<int, RaidBaseState> regObj in this)
            {
                IntSerializer.Instance.Update(regObj.Key).OnSerialize(message);
                regObj.Value.OnSerializeOngoingData(ref message);
            }
        }

        public void UpdateLogic()
        {
            if (initialized)
            {
                // Each object is ticked with a fixed 0.03. Objects must not be added or removed
                // during a tick, because enumerating a Dictionary that is modified throws.
                foreach (KeyValuePair<int, RaidBaseState> regObj in this)
                {
                    regObj.Value.InternalUpdate(0.03f);
                }


                foreach (SimpleFrameTimer timer in timers)
                {
                    timer.Update();
                }
            }
        }

        /// <summary>
        /// Stops the timers permanently and clears the flag, so ticking, prediction and object
        /// deserialization halt until Init runs again.
        /// </summary>
        public void StopGame()
        {
            foreach (SimpleFrameTimer timer in timers)
            {
                timer.Stop();
            }

            initialized = false;
        }

        int nextInputId = 1;

        private List<RaidObjectState> raidObjects = null;
        private RaidContext           raidContext = null;
        protected bool initialized = false;
    }
}
