/*
 * Serializable record holding a difficulty, a question text and four answer strings.
 */
using UnityEngine;

[System.Serializable]
public class Pregunta {

    public int dificultad;
    public string pregunta;
    public string respuesta1;
    public string respuesta2;
    public string respuesta3;
    public string respuesta4;

}
