/*
 * Drives the pre-level panel showing the level id, a treasure picture and gold, silver and bronze
 * leaderboard entries. The UpdateGold, UpdateSilver and UpdateBronze setters write the score text
 * and only store the picture texture. Update then applies the stored textures to the renderer
 * materials each frame and carries out a pending hide request once. Start finds child objects by
 * name and replaces the inspector-assigned picture renderers.
 */
using UnityEngine;

public class PreLevelUI : MonoBehaviour {
	public SphereCollider	m_StartButtonSphereCollider;
	public TextMesh 		m_LevelIdText;
		
	public Renderer 		m_TreasurePic;
	
	public Renderer 		m_GoldPic;
	public TextMesh			m_GoldText;
	public Renderer 		m_SilverPic;
	public TextMesh			m_SilverText;
	public Renderer 		m_BronzePic;
	public TextMesh			m_BronzeText;
	
	Texture2D				goldTex, silverTex, bronzeTex;
	
	Transform				m_BgTransform;
	Transform				m_LeaderBgsTransform;
		
	bool					hideLeaderboard;
	
	void Start()
	{
		// Looked up recursively by name; the hide step in Update depends on these being found.
		m_BgTransform = ggTransform.FindChildRecursively( gameObject.transform, "bg" );
		m_LeaderBgsTransform = ggTransform.FindChildRecursively( gameObject.transform, "leader_bgs" );
		Transform child;
		child = ggTransform.FindChildRecursively( gameObject.transform, "gold_pic" );
		m_GoldPic = child.gameObject.renderer;
        child = ggTransform.FindChildRecursively( gameObject.transform, "silver_pic" );
		m_SilverPic = child.gameObject.renderer;
		child = ggTransform.FindChildRecursively( gameObject.transform, "bronze_pic" );
		m_BronzePic = child.gameObject.renderer;
	}
	
	void Update()
	{
		// Unity's object test passes only once a texture is set and not destroyed; after that it
		// is reassigned every frame.
		if (goldTex) 
		{
			m_GoldPic.material.mainTexture = goldTex;
		}
		if (silverTex) 
		{
			m_SilverPic.material.mainTexture = silverTex;
		}
		if (bronzeTex) 
		{
			m_BronzePic.material.mainTexture = bronzeTex;
		}
		
		// The flag is cleared here, so the leaderboard is hidden in the next Update after
		// DisableAllExceptPlayButton, and only once.
		if (hideLeaderboard)
		{
			m_GoldPic.gameObject.SetActive(false);
			m_SilverPic.gameObject.SetActive(false);
			m_BronzePic.gameObject.SetActive(false);
			m_BgTransform.gameObject.SetActive(false);
			ggGameObject.SetActiveRecursivelyOK(m_LeaderBgsTransform.gameObject, false);
			hideLeaderboard = false;
		}
	}
	
	public void UpdateGold(Texture2D tex, int score)
	{	
		m_GoldText.text = score.ToString();
		goldTex = tex;
	}
	
	public void UpdateSilver(Texture2D tex, int score)
	{
		m_SilverText.text = score.ToString();
		silverTex = tex;
	}
	
	public void UpdateBronze(Texture2D tex, int score)
	{
		m_BronzeText.text = score.ToString();
		bronzeTex = tex;
	}
	
	public void ShowTeasure(bool b)
	{
		m_TreasurePic.gameObject.SetActive(b);		
	}
		
	public void UpdateLevelId(string id)
	{		
		m_LevelIdText.text = id;
	}
	
	public void DisableAllExceptPlayButton()
	{
		hideLeaderboard = true;
		// Score texts clear at once, while the pictures and backgrounds disappear on the next
		// Update.
		m_GoldText.text = string.Empty;
		m_SilverText.text = string.Empty;
		m_BronzeText.text = string.Empty;
	}
}
