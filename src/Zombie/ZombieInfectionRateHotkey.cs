/*
 * Cycles a global infection rate multiplier with F7 and writes it to
 * Zombification.GlobalInfectionRate. The turn time it reports is Zombification.TurnSeconds divided
 * by the rate, and each press shows a label that fades over ToastDuration seconds.
 */
using UnityEngine;

namespace Zombie
{
    // F7: cycle the zombie infection rate multiplier.
    // x1 = 30s | x2 = 15s | x4 = 7.5s | x10 = 3s | x0.5 = 60s.
    public class ZombieInfectionRateHotkey : MonoBehaviour
    {
        static readonly float[] Rates = { 1f, 2f, 4f, 10f, 0.5f };
        const KeyCode ToggleKey = KeyCode.F7;
        const float ToastDuration = 2.5f;

        int index;
        float toastTimer;

        /// <summary>
        /// Resets the global rate to x1 whenever this component wakes, overwriting any earlier
        /// value.
        /// </summary>
        void Awake()
        {
            index = 0;
            Zombification.GlobalInfectionRate = Rates[index];
            Debug.Log("[ZombieFull] InfectionRate hotkey ready: F7 cycles " + FormatRates() +
                      " (current " + Describe() + ")");
        }

        void Update()
        {
            if (Input.GetKeyDown(ToggleKey))
            {
                // Wraps after the last entry, so x0.5 goes back to x1.
                index = (index + 1) % Rates.Length;
                Zombification.GlobalInfectionRate = Rates[index];
                toastTimer = ToastDuration;
                Debug.Log("[ZombieFull] InfectionRate -> " + Describe());
            }
            // Unscaled time lets the label fade even when the game's time scale is slowed or zero.
            if (toastTimer > 0f) toastTimer -= Time.unscaledDeltaTime;
        }

        void OnGUI()
        {
            if (toastTimer <= 0f) return;
            // Example: 1.25 seconds left gives alpha 0.5.
            float alpha = Mathf.Clamp01(toastTimer / ToastDuration);
            string text = "感染速率 x" + Rates[index].ToString("0.##") + "  (" +
                          (Zombification.TurnSeconds / Rates[index]).ToString("0.#") + " 秒)";
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.fontSize = 20;
            style.fontStyle = FontStyle.Bold;
            style.alignment = TextAnchor.UpperLeft;
            Color prev = GUI.color;
            // A dark copy drawn one pixel down and right acts as a shadow behind the green text.
            GUI.color = new Color(0f, 0f, 0f, alpha * 0.75f);
            GUI.Label(new Rect(16f, 16f, 560f, 30f), text, style);
            GUI.color = new Color(0.55f, 1f, 0.35f, alpha);
            GUI.Label(new Rect(15f, 15f, 560f, 30f), text, style);
            GUI.color = prev;
        }

        string Describe()
        {
            return "x" + Rates[index].ToString("0.##") + " = " + (Zombification.TurnSeconds / Rates[index]).ToString("0.#") + "s";
        }

        static string FormatRates()
        {
            string s = "";
            for (int i = 0; i < Rates.Length; i++)
            {
                if (i > 0) s += " -> ";
                s += "x" + Rates[i].ToString("0.##") + "(" + (Zombification.TurnSeconds / Rates[i]).ToString("0.#") + "s)";
            }
            return s;
        }
    }
}
