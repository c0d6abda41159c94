/*
 * On button click, writes both dropdowns' selected indices to the text, or an error when the
 * placeholder dropdown's value is -1.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI text = default;

    [SerializeField] TMP_Dropdown dropdownWithoutPlaceholder = default;
    [SerializeField] TMP_Dropdown dropdownWithPlaceholder = default;

    public void OnButtonClick() {
        // Indices 2 and 0 give "Selected values:" followed by "2 - 0" on the next line.
        text.text = dropdownWithPlaceholder.value > -1
            ? "Selected values:\n" + dropdownWithoutPlaceholder.value.ToString() + " - " + dropdownWithPlaceholder.value.ToString()
            : "Error: Please make a selection";
    }
}
