/*
 * Rotates a character UI about z so it faces a seat, using a per-seat angle table. Init supplies
 * the object, the table and this character's seat. Play converts a target seat into an offset
 * relative to this one, picks that offset's angle and records it as the target. Update then eases
 * the rotation toward it each frame.
 */
using UnityEngine;

namespace JinHuaBar
{
    public class HeadAnimation : MonoBehaviour
    {
        /// <summary>
        /// Indexed by relative seat offset. Its length is used as the seat count when offsets wrap.
        /// </summary>
        private float[] angles;
        private GameObject _characterUi;

        private bool direction;

        private float _current;
        private float _arrived;

        private int currentSeat;
        public void Init(int seat, GameObject characterUi, float[] selfAngles)
        {
            this._characterUi = characterUi;
            angles = selfAngles;
            this.currentSeat = seat;
        }

        public void Play(int arrivedSeat)
        {
            // An arrivedSeat of -1 falls back to offset 0, the angle for this character's own
            // seat.
            int relateSeat = 0;
            if (arrivedSeat != -1)
            {
                relateSeat = GetRelateSeat(arrivedSeat);
            }
            PlayHeadAnimation(angles[relateSeat]);
        }

        /// <summary>
        /// Counts arrivedSeat forward from currentSeat and wraps by the table length. With
        /// currentSeat 2 and 5 angles, seat 4 gives 2, and seat 1 gives -1+5 = 4.
        /// </summary>
        private int GetRelateSeat(int arrivedSeat)
        {
            int relateSeat = 0;
            if (currentSeat == 0)
            {
                relateSeat = arrivedSeat;
            }
            else if (arrivedSeat - currentSeat > 0)
            {
                relateSeat = arrivedSeat - currentSeat;
            }
            else if (arrivedSeat - currentSeat == 0)
            {
                relateSeat = 0;
            }
            else
            {
                relateSeat = (arrivedSeat - currentSeat) + angles.Length;
            }

            return relateSeat;
        }

        private void PlayHeadAnimation(float arrivedAngle)
        {
            _current = _characterUi.transform.localRotation.eulerAngles.z;
            // eulerAngles.z lies in 0..360. Shifting values above 180 gives signed angles, so 350
            // becomes -10 before it is compared with the target.
            if (_current > 180f)
            {
                _current = _current - 360f;
            }
            _arrived = arrivedAngle;

            if (_current > _arrived)
            {
                direction = false;//顺时针方向
            }
            else
            {
                direction = true;//逆时针方向
            }

        }

        private float speed = 20;
        void Update()
        {
            // Runs only while the target differs from the current angle. LerpAngle takes the
            // shorter way round and closes deltaTime*5 of the gap each frame.
            if (_current != _arrived)
            {
                _current = Mathf.LerpAngle(_current, _arrived , Time.deltaTime * 5);
                Quaternion q = _characterUi.transform.localRotation;
                Vector3 v = q.eulerAngles;
                v.z = _current;
                q.eulerAngles = v;
                _characterUi.transform.localRotation = q;

                // Within 1 degree, _current is set equal to _arrived, which stops later updates.
                // The transform keeps the last eased angle.
                if (Mathf.Abs(_current - _arrived) < 1f)
                {
                    v.z = _current;
                    q.eulerAngles = v;
                    _characterUi.transform.localRotation = q;
                    _current = _arrived;
                }
            }
            
        }

        private void SetRotationLerp()
        {
            _current = Mathf.LerpAngle(_current, _arrived, Time.deltaTime * 2.5f);
            Quaternion q = _characterUi.transform.localRotation;
            Vector3 v = q.eulerAngles;
            v.z = _current;
            q.eulerAngles = v;
            _characterUi.transform.localRotation = q;

            if (Mathf.Abs(_current - _arrived) < 1f)
            {
                v.z = _current;
                q.eulerAngles = v;
                _characterUi.transform.localRotation = q;
                CancelInvoke("SetRotationLerp");
            }
        }

        private void SetRotation()
        {
            if (direction)
            {
                _current += speed * Time.deltaTime;
            }
            else
            {
                _current -= speed * Time.deltaTime;
            }
            Quaternion q = _characterUi.transform.localRotation;
            Vector3 v = q.eulerAngles;
            v.z = _current;
            q.eulerAngles = v;
            _characterUi.transform.localRotation = q;

            if ((direction && _current > _arrived) || (!direction && _current < _arrived))
            {
                v.z = _current;
                q.eulerAngles = v;
                _characterUi.transform.localRotation = q;
                CancelInvoke("SetRotation");
            }

        }
    }
}
