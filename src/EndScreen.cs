/*
 * Fills this Text's placeholders from the carried EndScreenData: each public field written as
 * {TimeTaken} and so on is replaced by its value as text. The carrier is then destroyed, since it
 * was marked to outlive scene loads.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Orbital
{
    [RequireComponent(typeof(Text))]
    public class EndScreen : MonoBehaviour
    {
        [UsedImplicitly]
        private void Start()
        {
            var text = GetComponent<Text>();
            var data = FindObjectOfType<EndScreenData>();

            var fields = data.GetType().GetFields();
            text.text = fields.Aggregate(text.text,
                (current, field) => current.Replace($"{{{field.Name}}}", Convert.ToString(field.GetValue(data))));
            Destroy(data.gameObject);
        }
    }
}
