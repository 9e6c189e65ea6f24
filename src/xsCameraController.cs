/*
 * Controls a top-down orthographic camera. On start it centers over a boundary box and zooms out
 * until the box fits; that starting view then bounds all later zooming and panning. Update handles
 * pinch zoom and, in the editor only, scroll-wheel zoom. LateUpdate handles drag panning with the
 * mouse or a touch and is skipped while pinching. All input is ignored while the game is paused or
 * another object is being dragged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class xsCameraController : MonoBehaviour {
  
  private xsGameController gc;

  private float maxOrthographicSize;

  private float minOrthographicSize;

  /// <summary>
  /// World point under the pointer when the current drag began; it stays fixed for the whole drag.
  /// </summary>
  private Vector3 Origin;

  /// <summary>
  /// Offset from the camera to the pointer's current world point, recomputed every frame while the
  /// button is held.
  /// </summary>
  private Vector3 Diference;

  private bool dragging = false;

  private bool zooming = false;

  private float zoomSpeed = 1;

  /// <summary>
  /// Camera position after setup; together with width and height it marks the largest area the view
  /// may show.
  /// </summary>
  private Vector3 originalPos = Vector3.zero;

  private Camera cam;

  private float height;

  private float width;

  public  BoxCollider boundary;

  void Start() {
    gc = xsGameController.GetController();
    cam = Camera.main;
    StartCoroutine(setupBoundary());
  }

  /// <summary>
  /// Runs once from Start as a coroutine, though all of its work happens before the single yield.
  /// </summary>
  public IEnumerator<float> setupBoundary() {
    if (boundary != null) {
      Vector3 pos = cam.transform.position;
      pos.x = boundary.transform.position.x;
      pos.z = boundary.transform.position.z;
      cam.transform.position = pos;
    }
    if (boundary != null) {
      // Starting from size 10, the size grows by 1 until the view covers the box in both
      // directions. For example, a 40 by 30 box at aspect 1.6 stops at size 15, which gives a view
      // 30 high and 48 wide.
      cam.orthographicSize = 10;
      height = 0;
      width = 0;
      float increment = 1;
      float xSize = boundary.size.x * boundary.transform.localScale.x;
      float zSize = boundary.size.z * boundary.transform.localScale.z;
      while (width < xSize || height < zSize) {
        cam.orthographicSize = cam.orthographicSize + increment;
        height = 2f * cam.orthographicSize;
        width = height * cam.aspect;
      }
    }
    else {
      // Without a boundary, the size is scaled up on screens narrower than 16:10 so the same width
      // stays visible. For example, a 4:3 screen gives scaleheight 1.333 / 1.6 ≈ 0.833, so size 5
      // becomes 6.
      float targetaspect = 1.6f;
      float windowaspect = (float) Screen.width / (float) Screen.height;
      float scaleheight = windowaspect / targetaspect;
      if (scaleheight < 1) {
        cam.orthographicSize = cam.orthographicSize / scaleheight;
      }
    }

    Vector3 cam_pos = cam.transform.position;
    // Shifts the camera by the offset between its position and the world point under this object's
    // position, read as screen coordinates, with the height difference removed.
    Vector3 center = cam.ScreenToWorldPoint(this.transform.position);
    center.y = cam_pos.y;
    cam.transform.Translate(cam_pos - center);

    // The fitted size is the widest zoom allowed, and the closest zoom is half of it.
    maxOrthographicSize = cam.orthographicSize;
    minOrthographicSize = maxOrthographicSize / 2;

    // These values are recomputed at the final size; with originalPos they define the fixed outer
    // area used by both clamps.
    height = 2f * cam.orthographicSize;
    width = height * cam.aspect;

    originalPos = cam.transform.position;

    yield return 0;
  }

  void Update() {
    if (gc == null || gc.isPause() || gc.isDragging) {
      return;
    }

    // Pinch zoom compares the distance between the fingers with the previous frame. A shrinking
    // distance zooms out by zoomSpeed and a growing one zooms in, and each step is clamped between
    // the min and max sizes.
    if (Input.touchCount == 2) {
      Touch touchZero = Input.GetTouch(0);
      Touch touchOne = Input.GetTouch(1);
      Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
      Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
      float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
      float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
      float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
      if (deltaMagnitudeDiff != 0) {
        float v = cam.orthographicSize + (deltaMagnitudeDiff > 0f ? 1 : -1) * zoomSpeed;
        if (v > maxOrthographicSize) {
          v = maxOrthographicSize;
        }
        if (v < minOrthographicSize) {
          v = minOrthographicSize;
        }
        cam.orthographicSize = v;
        // Only zooming out can push the view past the outer area, so the camera is pulled back
        // inside only in that case.
        if (deltaMagnitudeDiff > 0) {
          validZoomOutBounds();
        }
      }
      // While two fingers are down, LateUpdate skips drag panning.
      zooming = true;
    }
    else {
      zooming = false;
    }

    if (UnityEngine.Application.isEditor) {
      // Scrolling down zooms out and is followed by the bounds check; scrolling up zooms in and
      // needs none.
      if (Input.GetAxis("Mouse ScrollWheel") < 0) {
        if (cam.orthographicSize < maxOrthographicSize) {
          cam.orthographicSize = Mathf.Min(cam.orthographicSize + zoomSpeed, maxOrthographicSize);
        }
        validZoomOutBounds();
      }

      if (Input.GetAxis("Mouse ScrollWheel") > 0) {
        if (cam.orthographicSize > minOrthographicSize) {
          cam.orthographicSize = Mathf.Max(cam.orthographicSize - zoomSpeed, minOrthographicSize);
        }
      }
    }
	}

  /// <summary>
  /// Pushes the camera so its current view rectangle lies inside the setup view, shifting each axis
  /// by its overshoot, with z treated as up. For example, if the view's left edge is 2 units past
  /// the outer left edge, the camera moves 2 units right.
  /// </summary>
  private void validZoomOutBounds() {
    Vector3 camPos = cam.transform.position;

    float boundsHeight = 2f * cam.orthographicSize;
    float boundsWidth = boundsHeight * cam.aspect;

    // desired boundingbox (left-top)
    Vector3 dlt = new Vector3(camPos.x - boundsWidth / 2f, 0, camPos.z + boundsHeight / 2f);
    // desired boundingbox (right-bottom)
    Vector3 drb = new Vector3(camPos.x + boundsWidth / 2f, 0, camPos.z - boundsHeight / 2f);

    // original boundingbox (left-top)
    Vector3 lt = new Vector3(originalPos.x - width / 2f, 0, originalPos.z + height / 2f);
    // original boundingbox (right-bottom)
    Vector3 rb = new Vector3(originalPos.x + width / 2f, 0, originalPos.z - height / 2f);

    if (dlt.x < lt.x) {
      camPos.x = camPos.x + Mathf.Abs(lt.x - dlt.x);
    }
    if (dlt.z > lt.z) {
      camPos.z = camPos.z - Mathf.Abs(lt.z - dlt.z);
    }
    if (drb.x > rb.x) {
      camPos.x = camPos.x - Mathf.Abs(drb.x - rb.x);
    }
    if (drb.z < rb.z) {
      camPos.z = camPos.z + Mathf.Abs(drb.z - rb.z);
    }

    this.cam.transform.position = camPos;
  }

  /// <summary>
  /// Debug helper that draws the current view outline in green and the setup outer area in yellow.
  /// </summary>
  private void drawTest() {
    Color color;
    float height;
    float width;
    Vector3 pos;
    Vector3 leftTop;
    Vector3 rightTop;
    Vector3 leftBottom;
    Vector3 rightBottom;

    color = Color.green;
    height = 2f * cam.orthographicSize;
    width = height * cam.aspect;
    pos = cam.transform.position;
    leftTop = new Vector3(pos.x - width / 2f, pos.y, pos.z + height / 2f);
    rightTop = new Vector3(pos.x + width / 2f, pos.y, pos.z + height / 2f);
    leftBottom = new Vector3(pos.x - width / 2f, pos.y, pos.z - height / 2f);
    rightBottom = new Vector3(pos.x + width / 2f, pos.y, pos.z - height / 2f);
    Debug.DrawLine(leftTop, rightTop, color);
    Debug.DrawLine(rightTop, rightBottom, color);
    Debug.DrawLine(rightBottom, leftBottom, color);
    Debug.DrawLine(leftBottom, leftTop, color);

    color = Color.yellow;
    height = this.height;
    width = this.width;
    pos = originalPos;
    leftTop = new Vector3(pos.x - width / 2f, pos.y, pos.z + height / 2f);
    rightTop = new Vector3(pos.x + width / 2f, pos.y, pos.z + height / 2f); 
    leftBottom = new Vector3(pos.x - width / 2f, pos.y, pos.z - height / 2f);
    rightBottom = new Vector3(pos.x + width / 2f, pos.y, pos.z - height / 2f);
    Debug.DrawLine(leftTop, rightTop, color);
    Debug.DrawLine(rightTop, rightBottom, color);
    Debug.DrawLine(rightBottom, leftBottom, color);
    Debug.DrawLine(leftBottom, leftTop, color);
  }

  void LateUpdate() {
    if (gc == null || gc.isPause() || gc.isDragging || zooming) {
      return;
    }
    if (Input.GetMouseButton(0)) {
      Diference = cam.ScreenToWorldPoint(Input.mousePosition) - cam.transform.position;
      if (!dragging) {
        dragging = true;
        Origin = cam.ScreenToWorldPoint(Input.mousePosition);
      }
    }
    else {
      dragging = false;
    }
    if (dragging) {
      // Placing the camera at Origin minus the current offset keeps the world point grabbed at
      // drag start under the pointer.
      Vector3 camPos = Origin - Diference;

      float boundsHeight = 2f * cam.orthographicSize;
      float boundsWidth = boundsHeight * cam.aspect;

      // desired boundingbox (left-top)
      Vector3 dlt = new Vector3(camPos.x - boundsWidth / 2f, 0, camPos.z + boundsHeight / 2f);
      // desired boundingbox (right-bottom)
      Vector3 drb = new Vector3(camPos.x + boundsWidth / 2f, 0, camPos.z - boundsHeight / 2f);

      // original boundingbox (left-top)
      Vector3 lt = new Vector3(originalPos.x - width / 2f, 0, originalPos.z + height / 2f);
      // original boundingbox (right-bottom)
      Vector3 rb = new Vector3(originalPos.x + width / 2f, 0, originalPos.z - height / 2f);

      // An axis whose new view would leave the outer area keeps its previous value, so panning
      // stops short of the edge instead of clamping to it; the other axis can still move.
      if (dlt.x < lt.x || drb.x > rb.x) {
        camPos.x = this.cam.transform.position.x;
      }
      if (dlt.z > lt.z || drb.z < rb.z) {
        camPos.z = this.cam.transform.position.z;
      }

      this.cam.transform.position = camPos;
    }
  }

}
