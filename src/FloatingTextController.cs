/*
 * Spawns text labels under the UI object tagged Canvas at a random offset. Start must run first,
 * because it fills the static canvas and prefab fields that CreateFloatingText reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingTextController : MonoBehaviour {

    private static Text popupText;
    private static GameObject canvas;
    public void Start()
    {
        canvas = GameObject.FindGameObjectWithTag("Canvas");
        print(canvas);
        if (!popupText)
        {
            popupText = Resources.Load<Text>("DamageText");
        }
        print(Camera.main.name);
    }

    public static void CreateFloatingText(string text, Transform location)
    {
        var instance = Instantiate(popupText);

        instance.transform.SetParent(canvas.transform,false);
        instance.transform.SetSiblingIndex(3);
        // Each axis adds 30 to 250 to a fixed base, so x falls between -165 and 55 and y between
        // 10 and 230.
        instance.rectTransform.localPosition = new Vector3(-195 + Random.Range(30f, 250f), -20 + Random.Range(30f, 250f), 153 + Random.Range(30f, 250f));
        instance.text = text;
        
    }

    
}
