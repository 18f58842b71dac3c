using SlimMath2d;


namespace MelroLor.Steering
{
    public abstract class SteeringBehavior
    {
        private KinematicObject character;
        /// <summary>
        /// Current Steering Game.
        /// Warning - Don't change it in-battle! Changing it outside battle can lead to world state desync!!!
        /// </summary>
        private SteeringRegistry steeringRegistry;

        /// <summary>
        /// Defaults to 1 when not set.
        /// </summary>
        public float Weight = 1f;

        /// <summary>
        /// Starts as an empty object, so Target is never null unless set to null.
        /// </summary>
        private StaticObject target = new StaticObject();
        public SteeringBehavior(SteeringRegistry registry)
        {
            this.steeringRegistry = registry;
        }

        public abstract SteeringOutput GetSteering();

        #region getters  and setters

        /// <summary>
        /// Null until assigned. Subclasses read it in GetSteering, so assign it before the first
        /// call.
        /// </summary>
        public virtual KinematicObject Character
        {
            get
            {
                return this.character;
            }
            set
            {
                this.character = value;
            }
        }

        public virtual StaticObject Target
        {
            get { return target; }
            set 
            { 
                target = value; 
            }
        }

        /// <summary>
        /// Current Steering Game.
        /// Warning - Don't change it in-battle! Changing it outside battle can lead to world state desync!!!
        /// </summary>
        public virtual SteeringRegistry SteeringRegistry
        {
            get { return this.steeringRegistry; }
            set { this.steeringRegistry = value; }
        }

        #endregion
    }
  
}
