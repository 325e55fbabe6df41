/*
 * Shows a whole-second countdown in the attached GUIText. Init writes the allotted seconds,
 * StartTimer records the level time, and Update writes the allotted time minus the elapsed time,
 * floored at 0, until Stop is called.
 */
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{
   int m_AllocatedTime;
   float m_StartupTimer;
   bool m_CanUpdate;

   void Update()
   {
      if (!m_CanUpdate)
      {
         return;
      }

      float curTime = Time.timeSinceLevelLoad;
      float delta = curTime - m_StartupTimer;
      int val = (int)(delta);
      // For example, 60 allotted seconds and 12.7 elapsed seconds show 48.
      val = Mathf.Max(0, m_AllocatedTime - val);
      guiText.text = "" + val;
   }

   public void StartTimer()
   {
      m_CanUpdate = true;
      m_StartupTimer = Time.timeSinceLevelLoad;
   }

   public void Init(int a_AllocatedTime)
   {
      m_AllocatedTime = a_AllocatedTime;
      guiText.text = "" + m_AllocatedTime;
   }

   public void Stop()
   {
      m_CanUpdate = false;
   }

   public int GetRemainingTime()
   {
      // Parses the displayed text, so it returns the last value that Init or Update wrote.
      return Int32.Parse(guiText.text);
   }
}
