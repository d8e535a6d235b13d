/*
 * Coroutine that eases a value toward a target and writes its square, times a per-material base
 * alpha, into each material's named color. It deactivates the target object when the value
 * arrives. Set supplies the parallel arrays of materials, color names and alphas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JinHuaBar {
    public class ModelFadeInOut : CoroutineBase {
        private GameObject _target;

        private Material[] _materials;

        private float[] _alphas;

        private string[] _colorNames;

        private float _current;

        private float _arrived;

        private float _speed;

        public void Set(GameObject target , Material[] materials, string[] colorNames,float[] alphas ,float current, float arrived, float speed)
        {
            _target = target;
            _materials = materials;
            _alphas = alphas;
            _colorNames = colorNames;
            _current = current;
            _arrived = arrived;
            _speed = speed;
        }
        public override IEnumerator Execute()
        {
            bool loop = true;

            while (loop)
            {
                _current = Mathf.Lerp(_current, _arrived, Time.deltaTime * _speed);
                // The snap threshold is 0.1, so the final step jumps. The object is turned off on
                // arrival whichever way the fade ran.
                if (Mathf.Abs(_current - _arrived) < 0.1f)
                {
                    loop = false;
                    _current = _arrived;
                    SetAlpah(_current * _current);
                    _target.SetActive(false);
                }

                SetAlpah(_current * _current);

                yield return new WaitForSeconds(0.03f);
            }
        }

        protected virtual void SetAlpah(float val)
            {
                for (int i = 0; i < _materials.Length; i++)
                {
                    Color currentCol = _materials[i].GetColor(_colorNames[i]);
                    // Scaling by _alphas keeps each material's own opacity: a current value of 0.5
                    // and a base alpha of 0.8 give 0.25 * 0.8 = 0.2.
                    currentCol.a = val * _alphas[i];
                    _materials[i].SetColor(_colorNames[i], currentCol);
                }
            }
        }
}
