/*
 * Holds a polyline path as a list of 2D points with a parallel list of cumulative distances, and
 * converts between world positions and a path parameter measured as distance along the path.
 * UpdateWithPoints or OnDeserialize must run before any other member, since both rebuild the
 * points and then the distances that Length, GetPathParameter, GetPosition and MarkerPoints read.
 * GetPathParameter projects a position onto its nearest segment, and GetPosition turns a parameter
 * back into a point. MarkerPoints samples points at fixed spacing along each segment.
 * Serialization sends only the points, and the distances are computed again on receipt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimMath2d;
using PNet;
using Lidgren.Network;

namespace MelroLor.Steering
{
    public class Path : INetSerializable
    {
        /// <summary>
        /// Spacing in world units between consecutive marker points along a segment.
        /// </summary>
        private const float MARKER_STEP = 2;

        List<Vector2>       points;
        /// <summary>
        /// distances[i] is the path length from points[0] to points[i], and distances[0] is 0, so
        /// this list has the same count as points.
        /// </summary>
        List<float>         distances;

        /// <summary>
        /// Cached result of MarkerPoints, created on first access and reused on later calls.
        /// </summary>
        List<Vector2> markerPoints = null;

        public Path()
        {

        }

        /// <summary>
        /// Total length is the last cumulative distance; e.g. points (0,0),(3,4),(3,10) give
        /// distances 0,5,11 and a Length of 11.
        /// </summary>
        public float Length { get { return distances[distances.Count - 1]; } }

        public Vector2 EndOfThePath { get { return points[points.Count - 1]; } }

        public List<Vector2> MarkerPoints
        {
            get
            {
                if (markerPoints == null)
                {
                    markerPoints = new List<Vector2>();
                }

                // marker counts the points written so far: existing entries are overwritten in
                // place and any surplus is trimmed below, so no new list is built per call.
                int marker = 0;
                for (int i = 1; i < distances.Count; ++i)
                {
                    float dist = distances[i] - distances[i - 1];
                    // Zero-length segments from repeated points are skipped so the division below
                    // never divides by zero.
                    if (dist <= 0)
                        continue;

                    // Per-step offset is the segment direction scaled to 2 units. For (0,0) to
                    // (5,0), dist is 5 and dX is 2, so markers land at x 2 and 4, and the end
                    // point is excluded because j*2 < 5 stops at j=2.
                    float dX = 2 * (points[i].X - points[i - 1].X) / dist;
                    float dZ = 2 * (points[i].Y - points[i - 1].Y) / dist;

                    for (int j = 1; j * MARKER_STEP < dist; ++j)
                    {
                        ++marker;
                        Vector2 p = new Vector2(points[i - 1].X + dX * j, points[i - 1].Y + dZ * j);

                        if (marker > markerPoints.Count)
                        {
                            markerPoints.Add(p);
                        }
                        else
                        {
                            markerPoints[marker - 1] = p;
                        }
                    }
                }

                // Drops markers left over from a previous, longer path.
                markerPoints.RemoveRange(marker, markerPoints.Count - marker);

                // The cached list itself is returned, so a later call rewrites the contents that
                // an earlier caller still holds.
                return markerPoints;
            }
        }

        public void UpdateWithPoints(IEnumerable<Vector2> pathPoints)
        {
            points = new List<Vector2>();
            points.AddRange(pathPoints);

            UpdateDistances();
        }

        void UpdateDistances()
        {
            distances = new List<float>();
            distances.Add(0);

            for (int i = 0; i < points.Count - 1; ++i)
            {
                // Each entry adds the current segment's length to the running total.
                distances.Add((points[i] - points[i + 1]).Length + distances[i]);
            }
        }     

        public float GetPathParameter(Vector2 position)
        {
            // Finds the closest point on every segment, picks the nearest of these, and returns
            // the distance along the path up to it.
            List<Vector2> segmentsClosestPoints = new List<Vector2>();
            for (int i = 0; i < points.Count - 1; ++i)
            {
                Vector2 iSegmClosestPoint = Vector2.Zero;
                ClosestPointOnSegment(position, points[i], points[i+1], out iSegmClosestPoint);
                segmentsClosestPoints.Add(iSegmClosestPoint);
            }

            Vector2 closestPoint = segmentsClosestPoints[0];
            int segmClosestIdx = 0;
            for(int i = 1; i < segmentsClosestPoints.Count; ++i)
            {
                float dSq = (closestPoint - position).LengthSquared;
                float iDSq = (segmentsClosestPoints[i] - position).LengthSquared;
                // The strict comparison keeps the earlier segment on ties, e.g. at a shared
                // vertex.
                if (iDSq < dSq)
                {
                    closestPoint = segmentsClosestPoints[i];
                    segmClosestIdx = i;
                }
            }

            // Parameter is the distance to the segment start plus the offset within the segment;
            // with points (0,0),(10,0) and position (4,3), the closest point is (4,0) and the
            // parameter is 4.
            float parameter = distances[segmClosestIdx] + (points[segmClosestIdx] - closestPoint).Length;
            
            return parameter;
        }

        public Vector2 GetPosition(float pathParameter)
        {
            // Finds the first segment whose end distance reaches the parameter, then steps t units
            // from that segment's start along its direction; a negative parameter gives a negative
            // t and a point before points[0].
            for (int i = 1; i < distances.Count; ++i)
            {
                if (distances[i] >= pathParameter)
                {
                    float t = pathParameter - distances[i - 1];
                    Vector2 pos = points[i - 1] + (points[i] - points[i - 1]).Normalized() * t;
                    return pos;
                }
            }
            // Parameters beyond Length resolve to the last point.
            return points[points.Count - 1];
        }

        public void ClosestPointOnSegment(Vector2 point, Vector2 segmentStart, Vector2 segmentEnd, out Vector2 output)
        {
            Vector2 segm = (segmentEnd - segmentStart);
            float segmLenSq = Vector2.Dot(segm, segm);
            // t is the projection of point onto the segment as a fraction of its length, and a
            // zero-length segment gives t 0, i.e. its start.
            float t = segmLenSq > 0 ? Vector2.Dot(point - segmentStart, segm) / segmLenSq : 0;
            // Clamping keeps the result on the segment; for (0,0) to (10,0), point (15,2) gives t
            // 1.5, which is clamped to 1 and yields (10,0).
            t = UnityEngine.Mathf.Clamp(t, 0, 1);
            output = segmentStart + t * segm;
        }


        #region INetSerializable implementation

        public virtual void OnSerialize(NetOutgoingMessage message)
        {
            // Only points are written, because the receiver derives distances again in
            // OnDeserialize.
            List<SlimVectorSerializer> serializableList = new List<SlimVectorSerializer>();

            foreach(Vector2 point in points)
            {
                serializableList.Add(new SlimVectorSerializer(point));
            }

            ObjectArraySerializer<SlimVectorSerializer> arraySerializer = new ObjectArraySerializer<SlimVectorSerializer>(serializableList);
            arraySerializer.OnSerialize(message);
        }

        public virtual void OnDeserialize(NetIncomingMessage message)
        {
            ObjectArraySerializer<SlimVectorSerializer> arraySerializer = new ObjectArraySerializer<SlimVectorSerializer>();
            arraySerializer.OnDeserialize(message);

            // The existing list is reused when present, so the received points replace any
            // previous ones.
            if (points == null)
            {
                points = new List<Vector2>();
            }
            else
            {
                points.Clear();
            }
            foreach(SlimVectorSerializer serializedPoint in arraySerializer.items)
            {
                points.Add(serializedPoint.Value);
            }
            // Recomputing distances keeps Length and the lookups consistent with the received
            // points.
            UpdateDistances();
        }

        public virtual int AllocSize
        {
            get
            {
                // Size estimate is the point count times the per-vector allocation size.
                return points.Count * ASerializable<SlimVectorSerializer, Vector2>.Instance.AllocSize;
            }
        }

        #endregion
    }
}
