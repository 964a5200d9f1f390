/*
 * Handles the exit dialog's buttons: the left one closes this window and the right one quits the
 * application.
 */
using UnityEngine;

namespace UI
{
    public class DialogExit : MonoBehaviour
    {
        public void BtnLeftCli()
        {
            GetComponent<BTool.Window>().Out();
        }

        public void BtnRightCli()
        {
            Application.Quit();
        }

    }
}
