using System;
using UnityEngine;

public partial class LevelSelectorController
{
    /// <summary>
    /// Sets up the slots cloned in Awake (which already gave them their names) from the save. A
    /// battery is locked where the save holds -1, and also where it holds -10: that difficulty is
    /// opened with its animation by EjecutarDesbloqueos once the cannon has fired. A ship whose
    /// difficulty 0 is still locked shows tinted. It also counts every minigame's stars into
    /// GameManager.estrellasTotales, which Start and LaunchMinigame compare with
    /// estrellasMinimasMegaBrain, and works out the cannon shots that Update then fires.
    /// </summary>
    public virtual void InicializarMenu() {
        bool desbloqueo_pendiente = false;
        GameManager.sgm.Retrieve();
        GameManager.estrellasTotales = 0;
        this.minijuegos_desbloqueados = 0;
        for (int minijuego = 0; minijuego < this.num_minijuegos; ++minijuego) {
            for (int dificultad = 0; dificultad < 3; ++dificultad) {
                this.contenedoresMinigame[minijuego].BloquearPilas(dificultad, SaveGame_Manager.sg.minigame_energia[minijuego, dificultad] < 0.0);
                if (SaveGame_Manager.sg.minigame_energia[minijuego, dificultad] == -10.0) desbloqueo_pendiente = true;
            }
            if (SaveGame_Manager.sg.minigame_energia[minijuego, 0] >= 0.0) ++this.minijuegos_desbloqueados;
            // Visibility goes first: for the boss, SetNave in ActualizarNave may hide the ship and
            // switch its lights off, which SetVisibilidadNave(true) would undo.
            this.contenedoresMinigame[minijuego].SetVisibilidadNave(SaveGame_Manager.sg.minigame_energia[minijuego, 0] >= 0.0);
            this.contenedoresMinigame[minijuego].SetVortexScore(SaveGame_Manager.sg.minigame_infinite_record[minijuego, 2]);
            // The same ship picture as the results screen of that minigame.
            this.naves_sprite[minijuego] = (Sprite)Resources.Load("Naves/ufo" + minijuego, typeof(Sprite));
            this.ActualizarNave(minijuego);
            GameManager.estrellasTotales += this.CalcularEstrellas(minijuego);
        }

        // The shots hit the last minigame played (Impactar stores the energy of ultimo_minijuego
        // but redraws the ship of minijuego_actual), so the menu opens on it. This is the inverse of
        // Swipe_Controller.GetMinijuegoDestino: with 12 minigames 400 apart, slot 0 is at y 4950
        // and each next slot 400 lower.
        this.minijuego_actual = SaveGame_Manager.sg.ultimo_minijuego;
        this.swipe_controller.minijuego_actual = this.minijuego_actual;
        float desfase = Mathf.Floor((this.num_minijuegos + 1) - 2550f / this.espacio_entre_slots);
        Vector2 pos = this.menu.anchoredPosition;
        pos.y = 2550f - (this.minijuego_actual - desfase) * this.espacio_entre_slots;
        this.menu.anchoredPosition = pos;
        this.contenedoresMinigame[this.minijuego_actual].SetPilasGlow();

        this.CalcularDisparos();
        // A queued unlock normally waits for the shot; with no shot to fire it is opened now.
        if (this.num_disparos == 0 && desbloqueo_pendiente) this.Invoke("EjecutarDesbloqueos", 1f);
    }

    /// <summary>
    /// Shows one minigame's ship as damaged as its stars (CalcularEstrellas, 0 to 9) say: its
    /// batteries show the stored energy, the debris of every star count up to the current one is
    /// placed again, and the ship takes destruction level "A" (0 to 2 stars), "B" (3 to 5), "C" (6
    /// to 8) or "*" (all 9: the alien is destroyed and the infinite mode opens). Called for every
    /// slot by InicializarMenu and after each cannon impact by Impactar.
    /// </summary>
    public virtual void ActualizarNave(int minijuego) {
        string[] niveles_destruccion = new string[] { "A", "B", "C", "*" };
        int estrellas = this.CalcularEstrellas(minijuego);
        // Locked values (-1, -10) show as an empty battery.
        for (int index = 0; index < 3; ++index) this.contenedoresMinigame[minijuego].CargaPilas(index, SaveGame_Manager.sg.minigame_energia[minijuego, index] < 0.0 ? 0f : SaveGame_Manager.sg.minigame_energia[minijuego, index]);
        this.contenedoresMinigame[minijuego].ResetearParticulas();
        for (int index = 0; index <= estrellas; ++index) this.PonerParticulas(minijuego, index);
        this.contenedoresMinigame[minijuego].SetNave(this.naves_sprite[minijuego], niveles_destruccion[estrellas / 3]);
        // An alien destroyed by a shot (Impactar clears disparando only after this) earns its
        // achievement.
        if (estrellas == 9 && this.disparando) GameManager.gestor_eventos.Dead_Alien_Achievement(minijuego);
    }
}
