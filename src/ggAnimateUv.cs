/*
 * Scrolls this object's material texture each frame, offsetting it by the fractional part of world
 * X and Y over m_UvWorldSize plus m_Speed times seconds since level load.
 */
using UnityEngine;

[AddComponentMenu("IxronorGames/Animate UV")]
public class ggAnimateUv : MonoBehaviour {
	
		private Material m_Material;
		public Vector2 m_Speed = new Vector2(0.01f,0.01f);
		public Vector2 m_UvWorldSize = Vector2.one;
	
		// Use this for initialization
		void Start () {
				m_Material = gameObject.renderer.material;
		}
	
		// Update is called once per frame
		void Update () {
				Vector2 worldPos = new Vector2(transform.position.x,transform.position.y);
				Vector2 uv = Vector2.zero;
		        
				// Axes with size zero or less scroll by time only; x 2.5, size 1, speed 0.01 at 10
				// s gives offset 0.6.
				if(m_UvWorldSize.x > 0){
						worldPos.x = worldPos.x / m_UvWorldSize.x;
						uv.x = worldPos.x - Mathf.Floor(worldPos.x);
				}
				if(m_UvWorldSize.y > 0){
						worldPos.y = worldPos.y / m_UvWorldSize.y;
						uv.y = worldPos.y - Mathf.Floor(worldPos.y);
				}
		        
				uv.x = uv.x + m_Speed.x * Time.timeSinceLevelLoad;
				uv.y = uv.y + m_Speed.y * Time.timeSinceLevelLoad;
		        
				m_Material.mainTextureOffset = uv;
		}
};
