/*
 * Calls a named method on a target GameObject through Unity's messaging, reaching only that
 * object, the object plus its ancestors, or the object plus its descendants. It then finishes the
 * event.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")] // Hide in menu
public class ggEventSendMessage : ggEventBase
{
   public GameObject GameObject;
   public eSendMessageType SendMessageType;
   public enum eSendMessageType
   {
      ThisOnly,
      ThisAndParent,
      ThisAndChild
   };

   public string Message = string.Empty;

   public ggEventSendMessage()
   {
      m_Type = eType.SendMessage;
   }

   bool IsValid()
   {
      return Enabled && GameObject != null;
   }

   public override void Apply( Vector3 a_Position, Quaternion a_Rotation, bool a_IgnorePosRot )
   {
      if (!IsValid())
         return;

      switch (SendMessageType)
      {
         case eSendMessageType.ThisOnly:
            // The messages use Unity's default RequireReceiver option, so a name that no script on
            // the object handles logs an error.
            GameObject.SendMessage( Message );
            break;
         case eSendMessageType.ThisAndChild:
            // ThisAndChild maps to BroadcastMessage, which walks the object and all its children;
            // ThisAndParent maps to SendMessageUpwards, which walks toward the root.
            GameObject.BroadcastMessage( Message );
            break;

         case eSendMessageType.ThisAndParent:
            GameObject.SendMessageUpwards( Message );
            break;
      }
      
      Finish();
   }

   public override void OnDebug()
   {

      if ( ! IsValid() )
         return;

      base.OnDebug();
      Debug.Log("   - Send Message " + Message + " on " + GameObject.name );
      Debug.LogWarning("   Please do not use this event for the final game..");
   }

}
