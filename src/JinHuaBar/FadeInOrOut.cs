/*
 * Coroutine that eases a value toward a target and writes its square as the alpha of a named color
 * on each material, stepping every 0.03 s. Set must supply the materials and a parallel array of
 * color property names that is at least as long.
 */
using UnityEngine;
using System.Collections;

namespace JinHuaBar
{
    public class FadeInOrOut : CoroutineBase
    {
        private Material[] _materials;

        private string[] _colorNames;

        private float _current;

        private float _arrived;

        private float _speed;

        public void Set(Material[] materials , string[] colorNames , float current , float arrived , float speed)
        {
            _materials = materials;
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
                // Each step moves the value by deltaTime*speed of the remaining gap, so the
                // approach slows near the target. Within 0.01 of the target it snaps there and the
                // loop ends; for example, a value of 0.5 is written as alpha 0.25.
                _current = Mathf.Lerp(_current, _arrived, Time.deltaTime * _speed);
                if (Mathf.Abs(_current - _arrived) < 0.01f)
                {
                    loop = false;
                    _current = _arrived;
                    SetAlpah(_current*_current);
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
                currentCol.a = val;
                _materials[i].SetColor(_colorNames[i], currentCol);
            }
        }
    }
}
