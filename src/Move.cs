using System;
using System.Collections;
using UnityEngine;
using MagicArrow.Presentation.Model.GameStage;
/// <summary>
/// Carries no data, and onMoveEnd passes null rather than an instance.
/// </summary>
public class MoveEndEventArgs : EventArgs
{

}
/// <summary>
/// It"s base to move unit on gameboard!
/// </summary>
public abstract class MovingObject : MonoBehaviour
{
    /// <summary>
    /// Indicate with every time to move in a tile to other
    /// </summary>
    public float moveTime = 0.1f;
    /// <summary>
    /// Layer to not move
    /// </summary>
    public LayerMask blockingLayer;

    protected BoxCollider2D boxCollider;
    protected Rigidbody2D rb2D;

    /// <summary>
    /// Calculate smoths movement
    /// </summary>
    private float inverseMoveTime;

    /// <summary>
    /// Starts with an empty handler, so raising the event with no subscribers never throws.
    /// </summary>
    public event System.EventHandler<MoveEndEventArgs> onMoveEnd = (sender, e) => { };
    protected virtual void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        rb2D = GetComponent<Rigidbody2D>();

        // Computed once in Awake, so later changes to moveTime are ignored. moveTime must be
        // non-zero. A value of 0.1 gives a speed of 10 units per second.
        inverseMoveTime = 1f / moveTime;
    }
    /// <summary>
    /// Running move unit
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="xDir"></param>
    /// <param name="yDir"></param>
    protected virtual void AttemptMove<T>(float xDir, float yDir) where T : Component
    {

        // A zero move does nothing at all, with no raycast and no callback.
        if (!(xDir == 0 && yDir == 0))
        {
            RaycastHit2D hit;
            bool canMove = Move(xDir, yDir, out hit);

            // No hit means the path was clear and Move has already started the movement.
            if (hit.transform == null)
            {
                return;
            }

            T hitComponent = hit.transform.GetComponent<T>();

            // OnCantMove runs only when the blocker carries a component of type T.
            if (!canMove && hitComponent != null)
            {
                OnCantMove(hitComponent);
            }
        }

    }
/// <summary>
/// Move unit
/// </summary>
/// <param name="xDir"></param>
/// <param name="yDir"></param>
/// <param name="hit"></param>
/// <returns></returns>
    public bool Move(float xDir, float yDir, out RaycastHit2D hit)
    {
        var canMove = false;
        Vector2 start = transform.position;

        var end = start + new Vector2(GameStageModel.ReturnPositionWithScale(xDir),
        GameStageModel.ReturnPositionWithScale(yDir));
        // The mover's own collider is off during the linecast so the ray cannot hit it, and it is
        // re-enabled right after.
        boxCollider.enabled = false;
        Debug.DrawLine(start, end, Color.magenta, 20);
        hit = Physics2D.Linecast(start, end, blockingLayer);
        boxCollider.enabled = true;
        if (hit.transform == null)
        {
            StartCoroutine(SmoothMovement(end));
            canMove = true;
        }
        return canMove;
    }


    /// <summary>
    /// Running smooth movement on board
    /// </summary>
    /// <param name="end"></param>
    /// <returns></returns>
    protected IEnumerator SmoothMovement(Vector2 end)
    {
        // Each frame moves at most inverseMoveTime * deltaTime. At moveTime 0.1 and 60 fps that is
        // about 0.167 units.
        var sqrRemainingDistance = (rb2D.position - end).sqrMagnitude;

        while (sqrRemainingDistance > float.Epsilon)
        {
            Vector2 newPosition = Vector2.MoveTowards(rb2D.position, end, inverseMoveTime * Time.deltaTime);
            rb2D.MovePosition(newPosition);

            sqrRemainingDistance = (newPosition - end).sqrMagnitude;

            yield return null;
        }

        // Snaps to the exact end once the remaining squared distance is within float.Epsilon, then
        // raises onMoveEnd.
        rb2D.MovePosition(end);
        onMoveEnd(this, null);

    }

    protected abstract void OnCantMove<T>(T component) where T : Component;

}
