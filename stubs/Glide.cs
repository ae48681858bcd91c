// Stand-in for the Glide tweener (no registry serves it): a small working replacement with only the members the
// game calls. Tweener.I is a MonoBehaviour made on first use, so that the frame loop ticks it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Glide
{
    public static class Ease
    {
        public static float QuadIn(float t) { return t * t; }
        public static float QuadOut(float t) { return t * (2f - t); }
        public static float ElasticOut(float t) { return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1); }
    }

    // eases each named field of the target, private ones too, from its value at the start to the given one
    public class Tween
    {
        private readonly object _target;
        private readonly List<KeyValuePair<FieldInfo, object>> _to = new List<KeyValuePair<FieldInfo, object>>();
        private readonly List<object> _from = new List<object>();
        private readonly float _duration;
        private float _delay;
        private float _time;
        private Func<float, float> _ease = t => t;
        private Action _complete;

        internal Tween(object target, object values, float duration, float delay)
        {
            _target = target;
            _duration = duration;
            _delay = delay;
            foreach (var value in values.GetType().GetProperties())
            {
                // In this stub the name is looked up as a field only, private fields included, so
                // a name that is a property gives a null field, whereas Glide also tweens
                // properties.
                var field = target.GetType().GetField(value.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                _to.Add(new KeyValuePair<FieldInfo, object>(field, value.GetValue(values)));
            }
        }

        public Tween Ease(Func<float, float> ease)
        {
            _ease = ease;
            return this;
        }

        public Tween OnComplete(Action complete)
        {
            _complete = complete;
            return this;
        }

        // true once done
        internal bool Update(float deltaTime)
        {
            _delay -= deltaTime;
            if (_delay > 0f)
            {
                return false;
            }
            if (_from.Count == 0)
            {
                _from.AddRange(_to.Select(p => p.Key.GetValue(_target)));
            }
            _time = Math.Min(_duration, _time + deltaTime);
            var k = _time < _duration ? _ease(_time / _duration) : 1f;
            for (var i = 0; i < _to.Count; i++)
            {
                var from = _from[i];
                var to = _to[i].Value;
                _to[i].Key.SetValue(_target, from is Vector3
                    ? (object)((Vector3)from + ((Vector3)to - (Vector3)from) * k)
                    : (float)from + (Convert.ToSingle(to) - (float)from) * k);
            }
            if (_time < _duration)
            {
                return false;
            }
            if (_complete != null)
            {
                _complete();
            }
            return true;
        }
    }

    public class Tweener : MonoBehaviour
    {
        private static Tweener _i;
        private readonly List<Tween> _tweens = new List<Tween>();

        public static Tweener I
        {
            get
            {
                if (_i == null)
                {
                    _i = new GameObject("Tweener").AddComponent<Tweener>();
                }
                return _i;
            }
        }

        public Tween Tween<T>(T target, object values, float duration, float delay = 0f)
        {
            var tween = new Tween(target, values, duration, delay);
            _tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (var tween in _tweens.ToList())
            {
                if (tween.Update(Time.deltaTime))
                {
                    _tweens.Remove(tween);
                }
            }
        }
    }
}
