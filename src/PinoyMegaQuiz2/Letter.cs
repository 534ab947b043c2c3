/*
 * Declares four enum values, A through D, implicitly numbered 0 to 3.
 */
using UnityEngine;


namespace Calvevia.Games.PinoyMegaQuiz2 {
    public enum Letter {
        A,
        B,
        C,
        D
    }
}
