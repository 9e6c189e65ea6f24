/*
 * Each frame while the game is not paused, moves the dragged object curGo to the ground point
 * under the mouse. The mouse position is first shifted left by the horizontal offset and up by the
 * vertical offset from xsIni.
 */
using UnityEngine;

public class xsDragController : MonoBehaviour {

    private xsGameController gc;

    [HideInInspector]
    public GameObject curGo;


    // Use this for initialization
    void Start()
    {
        gc = xsGameController.GetController();
    }

    // Update is called once per frame
    void Update()
    {
		
		if(gc != null && gc.isPause()){
			return;
		}
		
        if (curGo != null)
        {
            Vector3 mousePos = Input.mousePosition;
			
			mousePos.x -= xsIni.P_ITEM_DRAG_SPACE_HORIZONTAL;
			mousePos.y += xsIni.P_ITEM_DRAG_SPACE_VERTICAL;	
			
            Ray ray = Camera.main.ScreenPointToRay(mousePos);


            RaycastHit hit;
            LayerMask layer = Layers.getLayerMask(Layers.GROUND);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer))
            {

                // On a ground hit the hit point is used with height fixed at 10. On a miss, the
                // shifted screen coordinates themselves become the world position.
                mousePos = hit.point;
                mousePos.y = 10;
            }

            curGo.transform.position = mousePos;

        }

    }



}
