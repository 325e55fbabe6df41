/*
 * Passes its inspector-assigned star textures and passenger transforms out to the caller through
 * ref parameters, in list order. The three-argument overloads fill indices 0 to 2. The
 * six-argument overloads call them and then add indices 3 to 5, so the lists need at least three
 * or six entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndGameUIStarsLayout : MonoBehaviour
{

	public List<GUITexture>	m_GuiTextures;
	public List<Transform>	m_PassengerTransform;

	/// <summary>
	/// Overwrites the caller's variables, with element 0 going to the first argument; a list
	/// shorter than three throws ArgumentOutOfRangeException.
	/// </summary>
	public void SetGuiTextures(ref GUITexture m_Star1, ref GUITexture m_Star2, ref GUITexture m_Star3)
	{
		m_Star1 = m_GuiTextures[0];
		m_Star2 = m_GuiTextures[1];
		m_Star3 = m_GuiTextures[2];
	}

	public void SetGuiTextures(ref GUITexture m_Star1, 
	                           ref GUITexture m_Star2, 
	                           ref GUITexture m_Star3,
	                           ref GUITexture m_Star4,
	                           ref GUITexture m_Star5,
	                           ref GUITexture m_Star6)
	{
		// Reuses the three-argument overload so both overloads fill the first slots the same way.
		SetGuiTextures(ref m_Star1, ref m_Star2, ref m_Star3);
		m_Star4 = m_GuiTextures[3];
		m_Star5 = m_GuiTextures[4];
		m_Star6 = m_GuiTextures[5];
	}

	/// <summary>
	/// Same order as the textures: m_PassengerTransform[i] goes to argument i+1.
	/// </summary>
	public void SetPassengerTransforms(ref Transform m_Star1PassengerTransform, 
	                              ref Transform m_Star2PassengerTransform, 
	                              ref Transform m_Star3PassengerTransform)
	{
		m_Star1PassengerTransform = m_PassengerTransform[0];
		m_Star2PassengerTransform = m_PassengerTransform[1];
		m_Star3PassengerTransform = m_PassengerTransform[2];
	}

	public void SetPassengerTransforms(ref Transform m_Star1PassengerTransform, 
	                              ref Transform m_Star2PassengerTransform, 
	                              ref Transform m_Star3PassengerTransform,
	                              ref Transform m_Star4PassengerTransform, 
	                              ref Transform m_Star5PassengerTransform, 
	                              ref Transform m_Star6PassengerTransform)
	{
		SetPassengerTransforms(ref m_Star1PassengerTransform, ref m_Star2PassengerTransform, ref m_Star3PassengerTransform);
		m_Star4PassengerTransform = m_PassengerTransform[3];
		m_Star5PassengerTransform = m_PassengerTransform[4];
		m_Star6PassengerTransform = m_PassengerTransform[5];
	}





}
