using UnityEngine;

//Anchors the widget to the UI root so that it resizes along with it.
[ExecuteInEditMode]
public class AnchorFullScreen : MonoBehaviour {

    public void AttachToRoot()
    {
        GameObject root = NGUITools.GetRoot(this.gameObject);
        this.AttachTo(root);

    }

    public void AttachTo(GameObject root)
    {

        Transform rootTransform = root.GetComponent<Transform>();
        UIRect rect = gameObject.GetComponent<UIRect>();
        // Anchors are applied only on start, so later changes in root size are not followed
        // without reset.
        rect.updateAnchors = UIRect.AnchorUpdate.OnStart;
        // Relative values 0 and 1 with offset 0 stretch the widget edge to edge over the root.
        rect.rightAnchor.Set(rootTransform, 1, 0);
        rect.leftAnchor.Set(rootTransform, 0, 0);
        rect.bottomAnchor.Set(rootTransform, 0, 0);
        rect.topAnchor.Set(rootTransform, 1, 0);
        rect.ResetAnchors();
    }
}
