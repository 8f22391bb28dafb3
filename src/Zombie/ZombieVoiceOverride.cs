/*
 * Sets the unit's vocal sound path to the one resolved from the Minotaur reference. Start launches
 * a coroutine that waits one frame, then retries every 0.1 seconds for about 5 seconds until a
 * UnitSounds child exists and the path resolves. If it never succeeds, it logs a warning.
 */
using System;
using System.Collections;
using TFBGames;
using UnityEngine;

namespace Zombie
{
    public class ZombieVoiceOverride : MonoBehaviour
    {
        private const string MinotaurVocalRef = "Ancient Attack Vocals/Minotaur";

        private bool applied;

        private void Start()
        {
            StartCoroutine(ApplyWhenReady());
        }

        private IEnumerator ApplyWhenReady()
        {
            // Waiting one frame lets components added or set up during spawn exist before the
            // first attempt.
            yield return null;

            float elapsed = 0f;
            while (!applied && elapsed < 5f)
            {
                ApplyMinotaurVocal();
                if (applied) break;
                yield return new WaitForSeconds(0.1f);
                // Elapsed time grows by a fixed 0.1 per try rather than real time, capping the
                // loop at about 50 attempts.
                elapsed += 0.1f;
            }

            if (!applied)
                Debug.LogWarning("[Zombie] Could not find/apply UnitSounds for Minotaur vocals on " + gameObject.name);
        }

        private void ApplyMinotaurVocal()
        {
            var sounds = GetComponentInChildren<UnitSounds>(true);
            if (sounds == null) return;
            
            try 
            {
                AudioPathData minotaurVocal = null;
                TFBGames.AudioPathData.ValidateAndAssignPathData(MinotaurVocalRef, ref minotaurVocal, null);

                if (minotaurVocal == null)
                {
                    Debug.LogWarning("[Zombie] Failed to resolve Minotaur vocal path: " + MinotaurVocalRef);
                    // Returning without setting applied lets the coroutine try again on its next
                    // pass.
                    return;
                }

                sounds.VocalPathData = minotaurVocal;
                applied = true;
            }
            catch(Exception ex) 
            { 
                Debug.LogWarning("[Zombie] Error applying Minotaur VocalPathData: " + ex.Message); 
            }
        }
    }
}
