/*
 * Models steering bodies in a 2D plane mapped onto Unity's X and Z axes, with world Y kept apart
 * as Depth. StaticObject holds position, yaw in radians and a radius, converts to and from
 * Transforms and measures gaps between bodies; KinematicObject adds velocity and turn rate and
 * integrates a SteeringOutput each step under speed limits. Both write their fields to network
 * messages in a fixed order, base fields first, which readers must follow.
 */
using UnityEngine;

namespace MelroLor.Steering
{
    using System;
    using UnityEngine;
    using PNet;
    using Lidgren.Network;

    public class StaticObject : INetSerializable
    {
        public SlimMath2d.Vector2 Position;
        public float Orientation;

        /// <summary>
        /// World Y of the object; it takes no part in the 2D math and is not serialized.
        /// </summary>
        public float Depth;

        /// <summary>
        /// Used by DistanceTo to measure the gap between edges rather than centres.
        /// </summary>
        public float Radius;


        public StaticObject()
        {
        }

        public override string ToString()
        {
            return string.Format("Position={0}, Orientation={1}", WorldPosition, Orientation);
        }

        public Vector3 WorldPosition
        {
            // The setter drops the Y component, so Depth is unchanged; the getter puts Depth back
            // as Y.
            set
            {
                Position = WorldPointToInternal(value);
            }
            get
            {
                return InternalPointToWorld(Position);
            }
        }

        public static float DepthFromWorld(Vector3 worldPoint)
        {
            return worldPoint.y;
        }

        public static SlimMath2d.Vector2 WorldPointToInternal(Vector3 worldPoint)
        {
            return new SlimMath2d.Vector2(worldPoint.x, worldPoint.z);
        }

        public static Vector3 InternalDirectionToWorld(SlimMath2d.Vector2 internalDirection)
        {
            return new Vector3(internalDirection.X, 0f, internalDirection.Y);
        }

        public Vector3 InternalPointToWorld(SlimMath2d.Vector2 internalPoint)
        {
            return new Vector3(internalPoint.X, Depth, internalPoint.Y);
        }

        public Vector3 InternalPointToWorld(SlimMath2d.Vector2 internalPoint, float depth)
        {
            return new Vector3(internalPoint.X, depth, internalPoint.Y);
        }

        public void UpdateWithTransform(Transform transform)
        {
            Position = WorldPointToInternal(transform.position);
            // Only the yaw is taken, converted from degrees to radians; pitch and roll are
            // ignored.
            Orientation = Mathf.Deg2Rad * transform.rotation.eulerAngles.y;
            Depth = DepthFromWorld(transform.position);
        }

        public virtual void UpdateTransform(Transform transformToModify)
        {
            Vector3 worldPosition = InternalPointToWorld(Position);
            TransformUtils.SetPosition(transformToModify, worldPosition);

            // Keeps the transform's own X and Z rotation and replaces only the yaw.
            Vector3 rotation = transformToModify.rotation.eulerAngles;
            rotation.y = Orientation * Mathf.Rad2Deg;
            TransformUtils.SetRotation(transformToModify, Quaternion.Euler(rotation));
        }

        public float DistanceTo(StaticObject staticObject)
        {
            // Centre distance less both radii, floored at zero so overlapping bodies read as
            // touching. E.g. centres 5 apart with radii 1 and 1.5 give 2.5.
            return Mathf.Max((Position - staticObject.Position).Length - Radius - staticObject.Radius, 0f);
        }

        public float SquaredDistanceTo(StaticObject staticObject)
        {
            // Centre to centre only; radii are ignored here, unlike DistanceTo.
            return (Position - staticObject.Position).LengthSquared;
        }

        public virtual void OnSerialize(NetOutgoingMessage message)
        {
            // Depth is not written, so a receiver keeps its own.
            ASerializable<SlimMath2d.SlimVectorSerializer, SlimMath2d.Vector2>.Instance.Update(Position).OnSerialize(message);
            ASerializable<FloatSerializer, float>.Instance.Update(Orientation).OnSerialize(message);
            ASerializable<FloatSerializer, float>.Instance.Update(Radius).OnSerialize(message);
        }

        public virtual void OnDeserialize(NetIncomingMessage message)
        {
            ASerializable<SlimMath2d.SlimVectorSerializer, SlimMath2d.Vector2>.Instance.OnDeserialize(message);
            Position = ASerializable<SlimMath2d.SlimVectorSerializer, SlimMath2d.Vector2>.Instance.Value;
            ASerializable<FloatSerializer, float>.Instance.OnDeserialize(message);
            Orientation = ASerializable<FloatSerializer, float>.Instance.Value;
            ASerializable<FloatSerializer, float>.Instance.OnDeserialize(message);
            Radius = ASerializable<FloatSerializer, float>.Instance.Value;
        }

        public virtual int AllocSize
        {
            get { return 3 * ASerializable<FloatSerializer, float>.Instance.AllocSize; }
        }
    }

    public class KinematicObject : StaticObject, INetSerializable
    {
        [Serializable]
        public class MovementParameters
        {
            public float MaxSpeed = 5f;
            public float MaxAcceleration = 35f;
            public float MaxAngularSpeed = 20f;
        }
        public float Rotation;
        public SlimMath2d.Vector2 Velocity;
        public MovementParameters Limits = new MovementParameters();

        public KinematicObject()
        {
        }

        public override string ToString()
        {
            return base.ToString() + string.Format(", Velocity={0}, Rotation={1}", Velocity, Rotation);
        }

        /// <summary>
        /// Copies the values, so later edits to parameters do not reach this object.
        /// </summary>
        public void SetMovementParameters(MovementParameters parameters)
        {
            Limits.MaxSpeed = parameters.MaxSpeed;
            Limits.MaxAngularSpeed = parameters.MaxAngularSpeed;
            Limits.MaxAcceleration = parameters.MaxAcceleration;
        }

        public virtual void UpdateSteering(SteeringOutput steeringOutput, float deltaTime)
        {
            // Position and orientation move with the previous step's velocity and turn rate before
            // the steering output changes them, so new acceleration shows up in position one step
            // later.
            Position += Velocity * deltaTime;
            Orientation += Rotation * deltaTime;

            Velocity += steeringOutput.Linear * deltaTime;
            Rotation += steeringOutput.Angular * deltaTime;

            // Speed is clamped by length, keeping direction: a velocity of (6,8) with MaxSpeed 5
            // becomes (3,4).
            if (Velocity.LengthSquared > Limits.MaxSpeed * Limits.MaxSpeed)
            {
                Velocity.Normalize();
                Velocity *= Limits.MaxSpeed;
            }
            if (Mathf.Abs(Rotation) > Limits.MaxAngularSpeed)
            {
                // Keeps the sign: a turn rate of -30 with a limit of 20 becomes -20.
                Rotation = (Rotation / Mathf.Abs(Rotation)) * Limits.MaxAngularSpeed;
            }
            // Wraps into the range -2π to 2π, not 0 to 2π, so negative orientations stay negative.
            while (Orientation > 2 * Mathf.PI)
            {
                Orientation -= 2 * Mathf.PI;
            }
            while (Orientation < -2 * Mathf.PI)
            {
                Orientation += 2 * Mathf.PI;
            }
        }

        public override void UpdateTransform(Transform transformToModify)
        {
            // Uses the transform's current height instead of Depth, so the kinematic body never
            // moves the transform vertically.
            var position = InternalPointToWorld(Position, transformToModify.position.y);
            TransformUtils.SetPosition(transformToModify, position);

            var eulerRotation = transformToModify.rotation.eulerAngles;
            eulerRotation.y = Orientation * Mathf.Rad2Deg;
            Quaternion rotation = Quaternion.Euler(eulerRotation);
            TransformUtils.SetRotation(transformToModify, rotation);
        }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            // Velocity and turn rate follow the base fields; OnDeserialize reads them in the same
            // order.
            base.OnSerialize(message);
            ASerializable<SlimMath2d.SlimVectorSerializer, SlimMath2d.Vector2>.Instance.Update(Velocity).OnSerialize(message);
            ASerializable<FloatSerializer, float>.Instance.Update(Rotation).OnSerialize(message);
        }

        public override void OnDeserialize(NetIncomingMessage message)
        {
            base.OnDeserialize(message);
            ASerializable<SlimMath2d.SlimVectorSerializer, SlimMath2d.Vector2>.Instance.OnDeserialize(message);
            Velocity = ASerializable<SlimMath2d.SlimVectorSerializer, SlimMath2d.Vector2>.Instance.Value;
            ASerializable<FloatSerializer, float>.Instance.OnDeserialize(message);
            Rotation = ASerializable<FloatSerializer, float>.Instance.Value;
        }

        public override int AllocSize
        {
            get { return 3 * ASerializable<FloatSerializer, float>.Instance.AllocSize + base.AllocSize; }
        }
    }

    public struct SteeringOutput
    {
        public SlimMath2d.Vector2 Linear;
        public float Angular;

        public void Reset()
        {
            Linear = SlimMath2d.Vector2.Zero;
            Angular = 0f;
        }

        public bool Empty()
        {
            // Compares squared length, so the linear part counts as empty when its magnitude is
            // under 0.01.
            var epsilon = 0.0001f;
            return Linear.LengthSquared < epsilon && Mathf.Abs(Angular) < epsilon;
        }
    }
}
