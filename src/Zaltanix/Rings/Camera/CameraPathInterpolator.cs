using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Rings.Camera
{
    /// <summary>
    /// Places its object on a looped path given by two rows of nodes, the zoomed-out one (zoom 0) and
    /// the zoomed-in one (zoom 1): along time the position follows a Hermite spline through the nodes,
    /// and zoom blends the two paths.
    /// </summary>
    public class CameraPathInterpolator : MonoBehaviour
    {
        private class Node
        {
            public Vector3 position;
            public Quaternion rotation;
            public float time;
            /// <summary>
            /// Change of position per unit of time at this node, set by Initialize.
            /// </summary>
            public Vector3 tangent;
        }

        private readonly List<Node> _zoomInNodes = new List<Node>();
        private readonly List<Node> _zoomOutNodes = new List<Node>();

        public float currentTime { get; private set; }
        public float currentZoom { get; private set; }

        /// <summary>
        /// The time at which the path is back at its first node.
        /// </summary>
        public float maxTime { get; private set; }

        /// <summary>
        /// How many times the last AddTime went past an end of the loop.
        /// </summary>
        public int loopsLastAddition { get; private set; }

        /// <summary>
        /// Drops the nodes and starts again at time 0, zoomed out.
        /// </summary>
        public void Reset()
        {
            _zoomInNodes.Clear();
            _zoomOutNodes.Clear();
            currentTime = 0;
            currentZoom = 0;
            maxTime = 0;
            loopsLastAddition = 0;
        }

        public void AddZoomInNode(Vector3 position, Quaternion rotation, float time)
        {
            _zoomInNodes.Add(new Node { position = position, rotation = rotation, time = time });
        }

        public void AddZoomOutNode(Vector3 position, Quaternion rotation, float time)
        {
            _zoomOutNodes.Add(new Node { position = position, rotation = rotation, time = time });
        }

        /// <summary>
        /// Closes the loop: after the last node the path runs back to the first, reaching it at
        /// closeTime.
        /// </summary>
        public void SetAutoCloseMode(float closeTime)
        {
            maxTime = closeTime;
        }

        /// <summary>
        /// Works out the nodes' tangents once all nodes are added (Catmull-Rom: each node heads from
        /// its previous node toward its next one).
        /// </summary>
        public void Initialize()
        {
            SetTangents(_zoomInNodes);
            SetTangents(_zoomOutNodes);
        }

        private void SetTangents(List<Node> nodes)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                Node previous = nodes[(i + nodes.Count - 1) % nodes.Count];
                Node next = nodes[(i + 1) % nodes.Count];
                float previousTime = i == 0 ? previous.time - maxTime : previous.time;
                float nextTime = i == nodes.Count - 1 ? next.time + maxTime : next.time;
                nodes[i].tangent = (next.position - previous.position) / (nextTime - previousTime);
            }
        }

        public void AddTime(float time)
        {
            float newTime = currentTime + time;
            loopsLastAddition = 0;
            while (newTime >= maxTime)
            {
                newTime -= maxTime;
                loopsLastAddition++;
            }
            while (newTime < 0)
            {
                newTime += maxTime;
                loopsLastAddition++;
            }
            currentTime = newTime;
            UpdateCamera();
        }

        /// <summary>
        /// Zoom stays between 0 (zoomed out) and 1 (zoomed in).
        /// </summary>
        public void AddZoom(float zoom)
        {
            currentZoom = Mathf.Clamp01(currentZoom + zoom);
            UpdateCamera();
        }

        /// <summary>
        /// Puts the object at the current time and zoom; with no nodes it stays where it is.
        /// </summary>
        public void UpdateCamera()
        {
            if (_zoomInNodes.Count == 0)
            {
                return;
            }

            transform.position = GetHermiteAtTime(currentTime, currentZoom);
            transform.rotation = Quaternion.Lerp(GetRotation(_zoomOutNodes, currentTime), GetRotation(_zoomInNodes, currentTime), currentZoom);
        }

        public Vector3 GetHermiteAtTime(float time, float zoom)
        {
            return Vector3.Lerp(GetHermite(_zoomOutNodes, time), GetHermite(_zoomInNodes, time), zoom);
        }

        private Vector3 GetHermite(List<Node> nodes, float time)
        {
            float t, duration;
            int index = GetSegment(nodes, time, out t, out duration);
            Node from = nodes[index];
            Node to = nodes[(index + 1) % nodes.Count];
            float t2 = t * t;
            float t3 = t2 * t;

            return from.position * (2 * t3 - 3 * t2 + 1) + from.tangent * (duration * (t3 - 2 * t2 + t)) +
                   to.position * (-2 * t3 + 3 * t2) + to.tangent * (duration * (t3 - t2));
        }

        private Quaternion GetRotation(List<Node> nodes, float time)
        {
            float t, duration;
            int index = GetSegment(nodes, time, out t, out duration);
            return Quaternion.Lerp(nodes[index].rotation, nodes[(index + 1) % nodes.Count].rotation, t);
        }

        /// <summary>
        /// The node that starts the segment holding that time (the last node starts the closing one),
        /// with the segment's length in time and how far into it (0 to 1) the time lies.
        /// </summary>
        private int GetSegment(List<Node> nodes, float time, out float t, out float duration)
        {
            float loopTime = Mathf.Repeat(time, maxTime);
            int index = nodes.Count - 1;
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                if (loopTime < nodes[i + 1].time)
                {
                    index = i;
                    break;
                }
            }
            float end = index == nodes.Count - 1 ? maxTime : nodes[index + 1].time;
            duration = end - nodes[index].time;
            t = (loopTime - nodes[index].time) / duration;
            return index;
        }
    }
}
