/*
 * Every frame, in the editor too, turns the object toward the main camera, using the camera's up
 * vector.
 */
using UnityEngine;

[ExecuteInEditMode]  
public class LookAtCurrentCamera : MonoBehaviour 
{

    void Update()
    {
        transform.LookAt(Camera.main.transform.position, Camera.main.transform.up);
    }
}
