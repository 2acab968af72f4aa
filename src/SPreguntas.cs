using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so JsonUtility can fill it from a question file. respuesta1 is the right answer and
/// dificultad goes from 1 to 4.
/// </summary>
[System.Serializable]
public class SPreguntas {

    public Pregunta[] preguntas;

    public List<int> getRandomIndex1(int n) { return getRandomIndex(1, n); }
    public List<int> getRandomIndex2(int n) { return getRandomIndex(2, n); }
    public List<int> getRandomIndex3(int n) { return getRandomIndex(3, n); }
    public List<int> getRandomIndex4(int n) { return getRandomIndex(4, n); }

    /// <summary>
    /// Up to n distinct indexes into preguntas of the questions of that difficulty, in random order.
    /// </summary>
    private List<int> getRandomIndex(int dificultad, int n)
    {
        List<int> indices = new List<int>();
        for (int i = 0; i < preguntas.Length; i++)
        {
            if (preguntas[i].dificultad == dificultad)
                indices.Add(i);
        }
        List<int> elegidos = new List<int>();
        while (indices.Count > 0 && elegidos.Count < n)
        {
            int pos = Random.Range(0, indices.Count);
            elegidos.Add(indices[pos]);
            indices.RemoveAt(pos);
        }
        return elegidos;
    }

    /// <summary>
    /// The questions at those indexes as a new list, difficulty 1's first.
    /// </summary>
    public List<Pregunta> getQuestions(List<int> l1, List<int> l2, List<int> l3, List<int> l4)
    {
        List<Pregunta> lista = new List<Pregunta>();
        foreach (List<int> indices in new List<int>[] { l1, l2, l3, l4 })
        {
            foreach (int i in indices)
                lista.Add(preguntas[i]);
        }
        return lista;
    }
}
