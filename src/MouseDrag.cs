using System;
using UnityEngine;

/// <summary>
/// Drags an instrument with the pointer. While held it follows the pointer (keeping the offset at
/// which it was grabbed) unless isStay pins it, and raises OnTouchDrag every drag frame. It goes
/// back to its start when released or when an instrument sets isBack, which ends the drag.
/// </summary>
public class MouseDrag : MonoBehaviour
{
    public bool isDrag;
    public bool isStay;
    public bool isBack;

    public event Action OnTouchDrag;
    public event Action OnTouchUp;

    private Vector3 _startPosition;
    private Vector3 _offset;

    private void Awake()
    {
        _startPosition = transform.position;
    }

    private void OnMouseDown()
    {
        isDrag = true;
        _offset = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    private void OnMouseDrag()
    {
        // Instruments switch this component off to stop the drag while they reload.
        if (!isDrag || !enabled)
        {
            return;
        }
        if (!isStay)
        {
            Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(pointer.x + _offset.x, pointer.y + _offset.y, transform.position.z);
        }
        OnTouchDrag?.Invoke();
    }

    private void OnMouseUp()
    {
        BackToStart();
        OnTouchUp?.Invoke();
    }

    private void LateUpdate()
    {
        // Set by an instrument after one item is treated: the next item needs a new grab.
        if (isBack)
        {
            BackToStart();
            isBack = false;
        }
    }

    private void BackToStart()
    {
        isDrag = false;
        isStay = false;
        transform.position = _startPosition;
    }
}
