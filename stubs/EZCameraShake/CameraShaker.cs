// Stand-in for the EZ Camera Shake asset (EZCameraShake): a small working replacement written from
// its callers. CameraShaker sits on the camera and is the Instance; each ShakeOnce moves the camera
// about its resting place, fading in and then out over real seconds, and when every shake is over
// the camera is back at rest.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        private readonly List<Shake> shakes = new List<Shake>();
        private Vector3 restPosition;
        private Quaternion restRotation;

        void Awake()
        {
            Instance = this;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime, Vector3 posInfluence, Vector3 rotInfluence)
        {
            if (shakes.Count == 0)
            {
                restPosition = transform.localPosition;
                restRotation = transform.localRotation;
            }
            shakes.Add(new Shake { magnitude = magnitude, roughness = roughness, fadeIn = fadeInTime, fadeOut = fadeOutTime, posInfluence = posInfluence, rotInfluence = rotInfluence, seed = Random.Range(0f, 100f) });
        }

        void Update()
        {
            if (shakes.Count == 0) return;
            Vector3 offset = default;
            float angle = 0;
            foreach (var shake in shakes)
            {
                shake.time += Time.unscaledDeltaTime;
                float fade = shake.time < shake.fadeIn ? shake.time / shake.fadeIn : System.Math.Max(0, 1 - (shake.time - shake.fadeIn) / shake.fadeOut);
                float t = shake.seed + shake.time * shake.roughness, amount = shake.magnitude * fade;
                offset += new Vector3(System.MathF.Sin(t * 1.3f) * shake.posInfluence.x, System.MathF.Sin(t * 1.7f + 2) * shake.posInfluence.y, 0) * amount;
                angle += System.MathF.Sin(t * 1.1f + 4) * shake.rotInfluence.z * amount;
            }
            shakes.RemoveAll(s => s.time >= s.fadeIn + s.fadeOut);
            transform.localPosition = shakes.Count == 0 ? restPosition : restPosition + offset;
            transform.localRotation = shakes.Count == 0 ? restRotation : restRotation * Quaternion.Euler(0, 0, angle);
        }

        private class Shake
        {
            public float magnitude, roughness, fadeIn, fadeOut, time, seed;
            public Vector3 posInfluence, rotInfluence;
        }
    }
}
