/*
 * Moves the hero toward a tile over several frames and reports arrival through
 * onMoveCoroutineFinished, carrying the hit tile and the tile the move began from. FixedUpdate
 * zeroes the rigidbody velocity every physics step, so the hero only moves through MovePosition
 * calls. LineCast switches the hero's own collider off around the cast so the line does not hit
 * the hero.
 */
using System;
using MagicArrow.Common;
using UnityEngine;

namespace MagicArrow.Presentation.View.GameStage
{
    public class MoveCoroutineFinishedEventArgs : System.EventArgs
    {
        public RaycastHit2D tileHit;
        public Tile previousTile { get; set; }
    }

    public class HeroView : MonoBehaviour
    {
        
        #region "Public Fields"
        public Animator animator;
        public BoxCollider2D boxColliderPlayer;
        public Rigidbody2D rb2DPlayer;
        public LayerMask BlockingLayerMask;

        #endregion

        #region "Private Fields"
        /// <summary>
        /// Speed in world units per second: MoveTowards advances at most 20 * deltaTime per frame,
        /// about 0.33 units at 60 fps.
        /// </summary>
        private float inverseMoveTimePlayer = 20;

        #endregion

        #region "Events"

        public event EventHandler<MoveCoroutineFinishedEventArgs> onMoveCoroutineFinished = delegate { };

        #endregion

        #region "Colisão"
        void FixedUpdate()
        {
            //Cancela a velocidade do player
            rb2DPlayer.velocity = Vector3.zero;
        }

        public void StartCollisionAnimation()
        {
        }

        public void EnableBoxCollider(bool enable)
        {
            boxColliderPlayer.enabled = enable;
        }

        /// <summary>
        /// Casts against BlockingLayerMask; the blue debug line stays for 45 seconds in the Scene
        /// view.
        /// </summary>
        public RaycastHit2D LineCast(Vector3 start, Vector3 end, string layerName)
        {
            EnableBoxCollider(false);

            Debug.DrawLine(start, end, Color.blue, 45);
            RaycastHit2D hit = Physics2D.Linecast(start, end, BlockingLayerMask);

            EnableBoxCollider(true);

            return hit;
        }

        #endregion

        #region "Move Hero"

        public void MoveHeroByCoroutine(RaycastHit2D tileHit, Tile previousTile)
        {
            StartCoroutine(MoveHero(tileHit, previousTile));
        }

        /// <summary>
        /// Steps toward the tile each frame until the squared gap reaches float.Epsilon, then snaps
        /// exactly to the target and raises the event. The gap is measured from the requested step,
        /// because MovePosition only updates transform.position at the next physics step.
        /// </summary>
        public System.Collections.IEnumerator MoveHero(RaycastHit2D tileHit, Tile previousTile)
        {
            Vector3 targetPosition = tileHit.transform.position;
            float sqrRemainingDistance = (transform.position - targetPosition).sqrMagnitude;
            while (sqrRemainingDistance > float.Epsilon)
            {
                Vector3 vecNewPosition = Vector3.MoveTowards(transform.position, targetPosition, inverseMoveTimePlayer * Time.deltaTime);
                rb2DPlayer.MovePosition(vecNewPosition);
                sqrRemainingDistance = (vecNewPosition - targetPosition).sqrMagnitude;

                yield return null;
            }

            rb2DPlayer.MovePosition(targetPosition);

            MoveCoroutineFinishedEventArgs e = new MoveCoroutineFinishedEventArgs();
            e.tileHit = tileHit;
            e.previousTile = previousTile;

            onMoveCoroutineFinished(this, e);
        }

        #endregion

        #region "Hide"
        /// <summary>
        /// Moves the hero 100 units below the origin; false leaves it in place.
        /// </summary>
        public void Hide(bool hide)
        {
            if (hide)
                transform.position = Vector3.down * 100;
        }
        #endregion
    }
}
