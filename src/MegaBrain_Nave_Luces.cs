using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class MegaBrain_Nave
{
    /// <summary>
    /// Shows the ship's three lights as luces_on says. Off turns them all off at once (the tinted,
    /// locked ship); on lights them one after another, delay_luces apart. Called from Start, from
    /// SetVisibilidadNave(false), and by name through Invoke 3 s into Mostrar_Nave and 4 s after
    /// SetVisibilidadNave(true).
    /// </summary>
    public virtual void EncenderLuces()
    {
        if (luces_on)
        {
            StartCoroutine(EncenderLucesEnOrden());
        }
        else
        {
            luces_1.enabled = false;
            luces_2.enabled = false;
            luces_3.enabled = false;
        }
    }

    /// <summary>
    /// luces_on is read again before each light, so switching the lights off (or ShowMegaBrain
    /// hiding the ship) while the sequence runs stops it.
    /// </summary>
    public virtual IEnumerator EncenderLucesEnOrden()
    {
        Image[] luces = new Image[] { luces_1, luces_2, luces_3 };
        for (int i = 0; i < luces.Length; i++)
        {
            if (!luces_on)
            {
                yield break;
            }
            luces[i].enabled = true;
            yield return new WaitForSeconds(delay_luces);
        }
    }
}
