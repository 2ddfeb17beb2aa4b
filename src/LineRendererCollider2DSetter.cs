using UnityEngine;

[ExecuteInEditMode]
public class LineRendererCollider2DSetter : MonoBehaviour
{
    public Transform End1;
    public Transform End2;
    [Tooltip("LineRender的碰撞器，可以不设置")]
    public BoxCollider2D Col;
    public LineRenderer LR;

    bool editMode;
    void Start()
    {
        editMode = !Application.isPlaying;
        ArrangeColliderInLine();
    }


    //when add component
    void Update()
    {
        if (editMode)
        {
            ArrangeColliderInLine();
        }

    }


    public void ArrangeColliderInLine()
    {
        // The ends are read in world space and stored in the line's own space. The line is set to
        // local space at the end, so it keeps the stored points and follows its transform
        // afterwards.
        Vector3 e1 = End1.position;
        Vector3 e2 = End2.position;

        //arrange line renderer
        LR.SetPosition(0, LR.transform.InverseTransformPoint(e1));
        LR.SetPosition(1, LR.transform.InverseTransformPoint(e2));

        if (Col != null)
        {
            //arrange collider
            float dis = Vector3.Distance(e1, e2);
            // The box spans the distance between the two ends, and its thickness is the line's
            // start width.
            Col.size = new Vector3(dis, LR.startWidth, 0);

            Vector3 mid = (e1 + e2) / 2f;
            Col.transform.position = mid;
            // Slope magnitude. When both ends have the same x it divides by zero and gives
            // Infinity, so Atan yields 90 degrees.
            float rotRate = Mathf.Abs(e1.y - e2.y) / Mathf.Abs(e1.x - e2.x);
            //在一三象限为负
            if ((e1.y < e2.y && e1.x > e2.x) || (e2.y < e1.y && e2.x > e1.x))
            {
                rotRate *= -1;
            }

            float rot = Mathf.Rad2Deg * Mathf.Atan(rotRate);
            Col.transform.eulerAngles = new Vector3(0, 0, rot);
        }

        LR.useWorldSpace = false;
    }
}
