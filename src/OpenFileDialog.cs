/*
 * Declares a Unity component class whose body is empty.
 */
using UnityEngine;
using System.Windows.Forms;

public class OpenFileDialog : MonoBehaviour
{
}
