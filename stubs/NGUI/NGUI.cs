// Stand-ins for the NGUI widgets the game uses: state only, nothing is drawn or laid out.
using UnityEngine;

public class UIWidget : MonoBehaviour {
    public Color color = Color.white;
}

public class UILabel : UIWidget {
    public string text = "";
}

public class UITexture : UIWidget {
    public Texture mainTexture;
}

public class UI2DSprite : UIWidget {
    public float fillAmount = 1f;
}

public class UIButton : MonoBehaviour { }

public class UISlider : MonoBehaviour {
    public float value { get; set; }
    public int numberOfSteps;
}

public class UIToggle : MonoBehaviour {
    public bool value { get; set; }
}

public class UIPanel : MonoBehaviour {
    public float alpha = 1f;
}

public class UICenterOnChild : MonoBehaviour {
    public GameObject centeredObject { get; private set; }
    /// <summary>
    /// Only records the target; NGUI's CenterOn also springs the scroll view to it.
    /// </summary>
    public void CenterOn(Transform target) { centeredObject = target.gameObject; }
    void OnEnable() { if (transform.childCount > 0) CenterOn(transform.GetChild(0)); }
}
