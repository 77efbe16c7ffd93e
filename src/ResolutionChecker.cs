/*
 * Adjusts the anchors, scales and sizes of the store, code and Facebook-list screens once, in
 * Start, from the screen's height-to-width ratio. The checks are nested, so each narrower band
 * applies all earlier changes and then overrides some of them. A later resize or rotation does not
 * run it again.
 */
using UnityEngine;

public class ResolutionChecker : MonoBehaviour {
	[SerializeField] private GameObject m_text;
	[SerializeField] private GameObject m_backButton;
	[SerializeField] private GameObject m_redeemButton;
	[SerializeField] private GameObject m_storeFrontButton;
	[SerializeField] private GameObject m_greenBackground;
	[SerializeField] private GameObject m_url;
	[SerializeField] private GameObject m_storeDescription;
	[SerializeField] private GameObject m_coins;
	[SerializeField] private GameObject m_storeFrontURL;
	[SerializeField] private GameObject m_storeFrontDescription;
	[SerializeField] private GameObject m_Logo;
	[SerializeField] private GameObject m_codeMessage;
	[SerializeField] private GameObject m_codeBack;
	[SerializeField] private GameObject m_codeStoreFront;
	[SerializeField] private GameObject m_fbList;
	[SerializeField] private GameObject m_scrollBar;
	[SerializeField] private GameObject m_bottomMask;
	[SerializeField] private GameObject m_topMask;

	// Use this for initialization
	void Start () {
		// For example, a screen 1080 wide and 1920 high gives 1.78, above 1.65, so nothing
		// changes. A 16:10 portrait screen gives 1.6, a 4:3 portrait gives 1.33, and any landscape
		// screen falls below 1 and reaches every band.
		float height_Width_diff = (float)Screen.height/(float)Screen.width;

		// Up to 1.65, only the main buttons and the logo move. The logo offset of -200 set here is
		// replaced by -175 and then -125 in narrower bands.
		if (height_Width_diff<=1.65)
		{
			m_backButton.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(-200,100);
			m_redeemButton.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(200,100);
			m_storeFrontButton.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(200,100);
			m_Logo.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(0,-200);

            // Up to 1.61, the code screen and store texts move, and the Facebook list's position,
            // visible length and collider change together with the scroll bar.
            if (height_Width_diff <= 1.61f)
            {
                m_codeMessage.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(0, 100);
                m_codeBack.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(-200, 100);
                m_codeStoreFront.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(200, 100);
                m_url.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(0, -225);
                m_storeDescription.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(0, -375);
                m_coins.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(0, -450);

                m_Logo.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(0, -175);
                m_storeFrontURL.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(0, -225);
                m_storeFrontDescription.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(0, -450);

                m_fbList.transform.position = new Vector3(m_fbList.transform.position.x, 0.4f, m_fbList.transform.position.z);
                m_fbList.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = 3.7f;
                // Vector3 is a struct, so the collider's center and size are rebuilt whole with
                // only y changed, then assigned back.
                m_fbList.GetComponent<UnityEngine.BoxCollider>().center = new Vector3(m_fbList.GetComponent<UnityEngine.BoxCollider>().center.x, -1.75f, m_fbList.GetComponent<UnityEngine.BoxCollider>().center.z);
                m_fbList.GetComponent<UnityEngine.BoxCollider>().size = new Vector3(m_fbList.GetComponent<UnityEngine.BoxCollider>().size.x, 3.75f, m_fbList.GetComponent<UnityEngine.BoxCollider>().size.z);

                m_greenBackground.transform.position = new Vector3(m_greenBackground.transform.position.x, -1.45f, m_greenBackground.transform.position.z);
                m_greenBackground.GetComponent<tk2dSprite>().scale = new Vector3(m_greenBackground.GetComponent<tk2dSprite>().scale.x, 1.10f, m_greenBackground.GetComponent<tk2dSprite>().scale.z);
                m_scrollBar.transform.position = new Vector3(m_scrollBar.transform.position.x, -0.0f, m_scrollBar.transform.position.z);
                m_scrollBar.GetComponent<tk2dUIScrollbar>().scrollBarLength = 2.85f;

                // These mask heights last only for ratios between 1.55 and 1.61. The inner bands
                // overwrite them with 1.455 and 1, then with 1.66 and 0.878.
                m_bottomMask.transform.localScale = new Vector3(m_bottomMask.transform.localScale.x, 1.38f, m_bottomMask.transform.localScale.z);
                m_topMask.transform.localScale = new Vector3(m_topMask.transform.localScale.x, 1.05f, m_topMask.transform.localScale.z);

                if (height_Width_diff <= 1.55)
                {
                    m_bottomMask.transform.localScale = new Vector3(m_bottomMask.transform.localScale.x, 1.455f, m_bottomMask.transform.localScale.z);
                    m_topMask.transform.localScale = new Vector3(m_topMask.transform.localScale.x, 1f, m_topMask.transform.localScale.z);

                    // At 1.40 or less, which covers 4:3 portrait and all landscape screens, both
                    // description texts shrink to a scale of 0.1.
                    if (height_Width_diff <= 1.40)
                    {
                        //logo lower down
                        m_Logo.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(0, -125);
                        m_storeFrontDescription.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(0, -375);
                        m_storeFrontDescription.GetComponent<tk2dTextMesh>().scale = new Vector3(0.1f, 0.1f, m_storeFrontDescription.GetComponent<tk2dTextMesh>().scale.z);
                        m_storeDescription.GetComponent<tk2dTextMesh>().scale = new Vector3(0.1f, 0.1f, m_storeDescription.GetComponent<tk2dTextMesh>().scale.z);
                        m_bottomMask.transform.localScale = new Vector3(m_bottomMask.transform.localScale.x, 1.66f, m_bottomMask.transform.localScale.z);
                        m_topMask.transform.localScale = new Vector3(m_topMask.transform.localScale.x, 0.878f, m_topMask.transform.localScale.z);
                    }
                }
            }
		}
		
	}
}
