/*
 * Keeps the child tagged "Webpage" and its position at Start. A page is replaced by destroying the
 * current one and instantiating a new prefab at that stored anchor.
 */
using UnityEngine;
using UnityEngine.UI;

public class Browser_Logic : MonoBehaviour
{
    internal GameObject WebpageObj;
    internal Vector3 PageAnchor;
    // Start is called before the first frame update
    void Start()
    {
        foreach (Transform WindowObject in gameObject.transform) {
            if (WindowObject.CompareTag("Webpage")) {
                gameObject.GetComponent<Browser_Logic>().WebpageObj = WindowObject.gameObject;
                PageAnchor = WebpageObj.transform.position;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadNewPage(GameObject WindowToLaunch) {
        Destroy(WebpageObj);
        // The stored position goes through ScreenToWorldPoint before use. The new instance is
        // created without a parent.
        WebpageObj = Instantiate(WindowToLaunch, Camera.main.ScreenToWorldPoint(PageAnchor), Quaternion.identity);
    }
}
