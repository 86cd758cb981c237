/*
 * Finds and draws a line-of-sight relay route from Source to Destination every frame. Transmitters
 * join and leave through Register and Unregister. Update rebuilds each ordered pair's distance and
 * visibility by raycast, runs a shortest-path search over the visible pairs and, when a route
 * exists, draws it, advances GameManager's transmission progress and sets the audio pitch from the
 * route's members. A throttled watch on whether the line is shown starts and stops the sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Orbital
{
    [RequireComponent(typeof(LineRenderer))]
    [RequireComponent(typeof(AudioSource))]
    public class Communication : SingletonBehaviour<Communication>
    {
        /// <summary>
        /// One ordered pair: A to B and B to A are separate entries, and each transmitter also has
        /// a visible, zero-length entry to itself.
        /// </summary>
        private struct DistanceRelation
        {
            public Transmitter A;
            public Transmitter B;
            public float Distance;
            public bool Visible;
        }
        
        public Transmitter Source;
        public Transmitter Destination;
        
        private readonly RaycastHit2D[] _hits = new RaycastHit2D[2];
        private readonly List<Transmitter> _transmitters = new List<Transmitter>();
        /// <summary>
        /// Stays null until the first Register or Unregister, so RecalculateDistances needs one of
        /// them to have run.
        /// </summary>
        private List<DistanceRelation> _distances;
        
        private LineRenderer _lineRenderer;
        private AudioSource _audioSource;

        public void Register(Transmitter transmitter)
        {
            _transmitters.Add(transmitter);
            ReallocDistances();
        }

        public void Unregister(Transmitter transmitter)
        {
            _transmitters.Remove(transmitter);
            ReallocDistances();
        }

        private void ReallocDistances()
        {
            // Capacity is the count squared because RecalculateDistances stores one entry per
            // ordered pair, self-pairs included; 3 transmitters give 9.
            _distances = new List<DistanceRelation>(_transmitters.Count * _transmitters.Count);
        }

        private void RecalculateDistances()
        {
            _distances.Clear();
            foreach (var a in _transmitters)
            {
                foreach (var b in _transmitters)
                {
                    if (a == b)
                    {
                        _distances.Add(new DistanceRelation
                        {
                            A = a,
                            B = b,
                            Distance = 0,
                            Visible = true
                        });
                        continue;
                    }

                    var vector = b.transform.position - a.transform.position;
                    // B is visible only when the ray toward B finds at least two colliders and the
                    // second-nearest is B's transform; the nearer hit is not checked.
                    var visible = Physics2D.RaycastNonAlloc(a.transform.position, vector.normalized, _hits) == 2 &&
                                  _hits[1].transform == b.transform;
                    _distances.Add(new DistanceRelation
                    {
                        A = a,
                        B = b,
                        Distance = vector.magnitude,
                        Visible = visible
                    });
                }
            }
        }

        /// <summary>
        /// Dijkstra's search over visible relations weighted by distance, recording predecessors.
        /// Returns the route from Source to Destination, or null when Destination is unregistered,
        /// unreachable or equal to Source.
        /// </summary>
        public List<Transmitter> FindOptimalPath()
        {
            var path = new List<Transmitter>();
            var unvisited = _transmitters.ToList();
            var distances = _transmitters.ToDictionary(t => t, _ => float.PositiveInfinity);
            var previous = new Dictionary<Transmitter, Transmitter>();

            distances[Source] = 0;

            while (unvisited.Count > 0)
            {
                float Weight(Transmitter t) => distances[t];
                
                var closest = unvisited.OrderBy(Weight).First();
                unvisited.Remove(closest);

                if (closest == Destination)
                {
                    // Inserting at the front makes the list run from Source; an unreached
                    // Destination has no predecessor and leaves a one-item path.
                    var current = Destination;
                    while (previous.ContainsKey(current))
                    {
                        path.Insert(0, current);
                        current = previous[current];
                    }
                    path.Insert(0, current);
                    
                    if(path.Count <= 1)
                        return null;

                    return path;
                }

                // Closest was removed above, so its own self-relation is skipped.
                bool Predicate(DistanceRelation r) => r.A == closest && r.Visible && unvisited.Contains(r.B);
                foreach (var relation in _distances.Where(Predicate))
                {
                    var newDistance = distances[closest] + relation.Distance;
                    if (newDistance < distances[relation.B])
                    {
                        distances[relation.B] = newDistance;
                        previous[relation.B] = closest;
                    }
                }
            }

            return null;
        }

        [UsedImplicitly]
        private void Awake()
        {
            _lineRenderer = GetComponent<LineRenderer>();
            _audioSource = GetComponent<AudioSource>();
            
            // Samples the line state at most every 100 ms; Pairwise emits only from the second
            // sample on, so the sound changes only when the state differs between samples.
            this.UpdateAsObservable()
                .ThrottleFirst(TimeSpan.FromMilliseconds(100))
                .Select(_ => _lineRenderer.enabled)
                .Pairwise()
                .Subscribe(pair =>
                {
                    if (pair.Current == pair.Previous)
                        return;

                    if (pair.Current)
                        _audioSource.Play();
                    else
                        _audioSource.Stop();
                })
                .AddTo(this);
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            _lineRenderer.enabled = true;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            _lineRenderer.enabled = false;
        }

        [UsedImplicitly]
        private void Update()
        {
            RecalculateDistances();
            var optimalPath = FindOptimalPath();
            // The line is shown only while a path exists, which also drives the sound toggle in
            // Awake.
            _lineRenderer.enabled = optimalPath != null;
            if (optimalPath == null)
                return;

            var gm = GameManager.Instance;
            // Grows by frame time for each frame a route exists; GameManager watches it for the
            // win.
            gm.TransmissionProgress.Value += Time.deltaTime;
            
            // Each transmitter's hash modulo 256, summed and divided by 256: values 100 and 60
            // give 160/256 = 0.625, an offset of 0.125 and a pitch of 1.0125.
            var hash = optimalPath.Aggregate(0, (n, t) => n + t.GetHashCode() % 256) / 256f;
            var pitch = hash - 0.5f;

            _audioSource.pitch = 1 + pitch * 0.1f;
            
            _lineRenderer.positionCount = optimalPath.Count;
            _lineRenderer.SetPositions(optimalPath
                .Select(t => t.transform.position)
                .ToArray());
        }
    }
}
