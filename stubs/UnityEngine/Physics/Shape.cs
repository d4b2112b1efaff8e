// Part of the Unity stand-in's physics (PhysX's part, no Unity class): world shapes of colliders, their overlaps and ray tests.
using System;

namespace UnityEngine
{
    // A capsule (segment a-b grown by radius; a sphere when a == b) or an oriented box (centre a, unit axes, half extents).
    internal struct Shape
    {
        internal bool box;
        internal Vector3 a, b;
        internal float radius;
        internal Vector3 ax, ay, az, half;
        internal Vector3 min, max;

        internal static Shape Capsule(Vector3 a, Vector3 b, float radius)
        {
            Vector3 r = Vector3.one * radius;
            return new Shape { a = a, b = b, radius = radius, min = Vector3.Min(a, b) - r, max = Vector3.Max(a, b) + r };
        }

        internal static Shape Box(Vector3 centre, Quaternion rotation, Vector3 half)
        {
            Shape s = new Shape { box = true, a = centre, b = centre, half = half };
            s.ax = rotation * Vector3.right;
            s.ay = rotation * Vector3.up;
            s.az = rotation * Vector3.forward;
            Vector3 e = new Vector3(
                Math.Abs(s.ax.x) * half.x + Math.Abs(s.ay.x) * half.y + Math.Abs(s.az.x) * half.z,
                Math.Abs(s.ax.y) * half.x + Math.Abs(s.ay.y) * half.y + Math.Abs(s.az.y) * half.z,
                Math.Abs(s.ax.z) * half.x + Math.Abs(s.ay.z) * half.y + Math.Abs(s.az.z) * half.z);
            s.min = centre - e;
            s.max = centre + e;
            return s;
        }

        internal Bounds bounds { get { return new Bounds((min + max) * 0.5f, max - min); } }

        internal bool BoundsOverlap(in Shape o, float margin)
        {
            return min.x <= o.max.x + margin && o.min.x <= max.x + margin && min.y <= o.max.y + margin && o.min.y <= max.y + margin
                && min.z <= o.max.z + margin && o.min.z <= max.z + margin;
        }

        Vector3 Axis(int i) { return i == 0 ? ax : i == 1 ? ay : az; }
        Vector3 ToLocal(Vector3 p) { return DirToLocal(p - a); }
        Vector3 DirToLocal(Vector3 d) { return new Vector3(Vector3.Dot(d, ax), Vector3.Dot(d, ay), Vector3.Dot(d, az)); }
        Vector3 DirToWorld(Vector3 l) { return ax * l.x + ay * l.y + az * l.z; }
        Vector3 ToWorld(Vector3 l) { return a + DirToWorld(l); }

        Vector3 Clamp(Vector3 l)
        {
            return new Vector3(Math.Clamp(l.x, -half.x, half.x), Math.Clamp(l.y, -half.y, half.y), Math.Clamp(l.z, -half.z, half.z));
        }

        // How deep p sinks into q (negative: the gap between them), the normal that pushes p out of q and a contact point.
        internal static float Contact(in Shape p, in Shape q, out Vector3 normal, out Vector3 point)
        {
            if (!p.box && !q.box) return CapsuleCapsule(p, q, out normal, out point);
            if (!p.box) return CapsuleBox(p, q, out normal, out point);
            if (q.box) return BoxBox(p, q, out normal, out point);
            float depth = CapsuleBox(q, p, out normal, out point);
            point -= normal * depth;
            normal = -normal;
            return depth;
        }

        static float CapsuleCapsule(in Shape p, in Shape q, out Vector3 normal, out Vector3 point)
        {
            ClosestOnSegments(p.a, p.b, q.a, q.b, out Vector3 c1, out Vector3 c2);
            Vector3 d = c1 - c2;
            float dist = d.magnitude;
            normal = dist > 1e-6f ? d / dist : Vector3.up;
            point = c2 + normal * q.radius;
            return p.radius + q.radius - dist;
        }

        static float CapsuleBox(in Shape p, in Shape q, out Vector3 normal, out Vector3 point)
        {
            Vector3 l0 = q.ToLocal(p.a), l1 = q.ToLocal(p.b), ld = l1 - l0;
            if (Slab(l0, ld, q.half, out float tIn, out float tOut, out _) && tIn <= 1f && tOut >= 0f)
            {
                // The core segment is inside the box: leave through the face that needs the least travel.
                float best = float.PositiveInfinity;
                int axis = 1;
                float sign = 1f;
                for (int i = 0; i < 3; i++)
                    for (float s = -1f; s <= 1f; s += 2f)
                    {
                        float need = q.half[i] + p.radius - Math.Min(s * l0[i], s * l1[i]);
                        if (need < best) { best = need; axis = i; sign = s; }
                    }
                Vector3 deep = sign * l0[axis] < sign * l1[axis] ? l0 : l1;
                deep[axis] = sign * q.half[axis];
                normal = q.Axis(axis) * sign;
                point = q.ToWorld(q.Clamp(deep));
                return best;
            }
            // Outside: the distance from the segment to the box is convex along the segment.
            float t = 0f;
            if (ld.sqrMagnitude > 1e-12f)
            {
                float lo = 0f, hi = 1f;
                for (int i = 0; i < 40; i++)
                {
                    float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                    Vector3 p1 = l0 + ld * m1, p2 = l0 + ld * m2;
                    if ((p1 - q.Clamp(p1)).sqrMagnitude < (p2 - q.Clamp(p2)).sqrMagnitude) hi = m2;
                    else lo = m1;
                }
                t = (lo + hi) * 0.5f;
            }
            Vector3 l = l0 + ld * t, c = q.Clamp(l), dl = l - c;
            float dist = dl.magnitude;
            normal = dist > 1e-7f ? q.DirToWorld(dl / dist) : Vector3.up;
            point = q.ToWorld(c);
            return p.radius - dist;
        }

        // Separating axis test: the face axes of both boxes and the cross products of their edges.
        static float BoxBox(in Shape p, in Shape q, out Vector3 normal, out Vector3 point)
        {
            Vector3 d = p.a - q.a;
            float best = float.PositiveInfinity;
            normal = Vector3.up;
            for (int k = 0; k < 15; k++)
            {
                Vector3 axis = k < 3 ? p.Axis(k) : k < 6 ? q.Axis(k - 3) : Vector3.Cross(p.Axis((k - 6) / 3), q.Axis((k - 6) % 3));
                if (axis.sqrMagnitude < 1e-6f) continue;
                axis = axis.normalized;
                float dist = Vector3.Dot(d, axis);
                float overlap = p.Extent(axis) + q.Extent(axis) - Math.Abs(dist);
                if (overlap < best - (k < 6 ? 0f : 1e-4f))
                {
                    best = overlap;
                    normal = dist >= 0f ? axis : -axis;
                }
            }
            point = q.ToWorld(q.Clamp(q.ToLocal(p.a)));
            return best;
        }

        float Extent(Vector3 axis)
        {
            return half.x * Math.Abs(Vector3.Dot(ax, axis)) + half.y * Math.Abs(Vector3.Dot(ay, axis)) + half.z * Math.Abs(Vector3.Dot(az, axis));
        }

        // Where the ray o + d*t (d of unit length) enters this shape grown by grow, or -1 when it misses or starts inside;
        // with the normal and the point on the shape's own surface.
        internal float Raycast(Vector3 o, Vector3 d, float grow, out Vector3 normal, out Vector3 point)
        {
            normal = point = Vector3.zero;
            if (box)
            {
                Vector3 lo = ToLocal(o), ld = DirToLocal(d);
                if (!Slab(lo, ld, half + Vector3.one * grow, out float tIn, out _, out int axis) || tIn < 0f || axis < 0) return -1f;
                Vector3 n = Vector3.zero;
                n[axis] = ld[axis] > 0f ? -1f : 1f;
                normal = DirToWorld(n);
                point = ToWorld(Clamp(lo + ld * tIn));
                return tIn;
            }
            float r = radius + grow;
            if ((o - ClosestOnSegment(a, b, o)).sqrMagnitude < r * r) return -1f;
            float best = Earliest(SphereEntry(o, d, a, r), SphereEntry(o, d, b, r));
            Vector3 ab = b - a;
            float len2 = ab.sqrMagnitude;
            if (len2 > 1e-12f)
            {
                Vector3 m = o - a;
                Vector3 dp = d - ab * (Vector3.Dot(d, ab) / len2), mp = m - ab * (Vector3.Dot(m, ab) / len2);
                float qa = dp.sqrMagnitude, qb = Vector3.Dot(mp, dp), qc = mp.sqrMagnitude - r * r, disc = qb * qb - qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    float t = (-qb - (float)Math.Sqrt(disc)) / qa;
                    float along = Vector3.Dot(m + d * t, ab) / len2;
                    if (along >= 0f && along <= 1f) best = Earliest(best, t);
                }
            }
            if (best < 0f) return -1f;
            Vector3 h = o + d * best, c = ClosestOnSegment(a, b, h);
            normal = (h - c).normalized;
            point = c + normal * radius;
            return best;
        }

        static float Earliest(float x, float y) { return x < 0f ? y : y < 0f ? x : Math.Min(x, y); }

        static float SphereEntry(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), disc = b * b - (m.sqrMagnitude - r * r);
            if (disc < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0f ? t : -1f;
        }

        // Slab test of the line o + d*t against the box of half extents h at the origin; axis is the face entered through.
        static bool Slab(Vector3 o, Vector3 d, Vector3 h, out float tIn, out float tOut, out int axis)
        {
            tIn = float.NegativeInfinity;
            tOut = float.PositiveInfinity;
            axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < -h[i] || o[i] > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tIn) { tIn = t1; axis = i; }
                if (t2 < tOut) tOut = t2;
                if (tIn > tOut) return false;
            }
            return true;
        }

        internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len2 = ab.sqrMagnitude;
            return len2 < 1e-12f ? a : a + ab * Math.Clamp(Vector3.Dot(p - a, ab) / len2, 0f, 1f);
        }

        static void ClosestOnSegments(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r), s = 0f, t = 0f;
            if (a > 1e-12f || e > 1e-12f)
            {
                if (a <= 1e-12f) t = Math.Clamp(f / e, 0f, 1f);
                else
                {
                    float c = Vector3.Dot(d1, r);
                    if (e <= 1e-12f) s = Math.Clamp(-c / a, 0f, 1f);
                    else
                    {
                        float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
                        s = denom > 1e-12f ? Math.Clamp((b * f - c * e) / denom, 0f, 1f) : 0f;
                        t = (b * s + f) / e;
                        if (t < 0f) { t = 0f; s = Math.Clamp(-c / a, 0f, 1f); }
                        else if (t > 1f) { t = 1f; s = Math.Clamp((b - c) / a, 0f, 1f); }
                    }
                }
            }
            c1 = p1 + d1 * s;
            c2 = p2 + d2 * t;
        }
    }
}
