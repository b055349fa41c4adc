// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake: shakes by preset (found by name in
// ShakePresets) or by a ShakePreset, held as state that runs out after the preset's duration (in scaled or
// unscaled time). Nothing is drawn, so the camera itself is not moved.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DShake : BasePC2D
    {
        public List<ShakePreset> ShakePresets = new List<ShakePreset>();

        readonly List<(ShakePreset preset, float left)> shakes = new List<(ShakePreset, float)>();

        bool IsShaking => shakes.Count > 0;

        public void Shake(string presetName)
        {
            var preset = ShakePresets.Find(p => p != null && p.name == presetName);
            if (preset == null) { Debug.LogWarning("Could not find a shake preset with the name: " + presetName); return; }
            Shake(preset);
        }

        public void Shake(ShakePreset preset)
        {
            if (preset == null) return;
            shakes.Add((preset, preset.Duration));
        }

        public void StopShaking()
        {
            shakes.Clear();
        }

        protected virtual void Update()
        {
            if (shakes.Count == 0) return;
            for (int i = shakes.Count - 1; i >= 0; i--)
            {
                var (preset, left) = shakes[i];
                left -= preset.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                if (left <= 0f) shakes.RemoveAt(i); else shakes[i] = (preset, left);
            }
        }
    }
}
