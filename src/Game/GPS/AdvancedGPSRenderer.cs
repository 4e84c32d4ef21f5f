/*
 * AdvancedGPSRenderer 
 * 
 * This class is an instantiable object that is capable of rendering arbitrary GPS lines. 
 * 
 * Implements : IGPSRenderer
 * 
 * Gestisce il disegno di linee GPS arbitrarie
 */

using UnityEngine;

namespace Game.GPS
{
	/// <summary>
	/// Draws a path as a flat ribbon with two vertices per position, Width apart, all at height Y,
	/// in world space. It needs a MeshRenderer and a MeshFilter on the same object.
	/// </summary>
	public class AdvancedGPSRenderer : MonoBehaviour, IGPSRenderer
	{
		public Material Material;

		/// <summary>
		/// Larghezza della linea del GPS.
		/// </summary>
		[Range(0f, 30f)]
		public float Width = 10f;

		public float Y = -1f;
		public Color Color = Color.red;
		private Mesh mesh;
		private MeshRenderer meshRenderer;
		
		private int oldPositionCount;
		
		private readonly Vector3 nullVector = Vector3.zero;
        private Vector3[] positions;

        private Vector3[] verticesArray;
        private int[] trianglesArray;
        private bool started = false;

        private const int DefaultPathLenght = 60;
        private const float OffsetForPseudoPoint = 1f;

        /// <summary>
        /// Imposta le posizioni che comporranno la linea GPS
        /// </summary>
        /// <param name="positions">Array delle posizioni da usare come posizione della linea GPS</param>
        public void SetPositions(Vector3[] positions)
		{
			// SetPositions can run before Unity calls Start, so setup is done on demand.
			if(!started)
				Start();

			if(positions == null)
			{
				meshRenderer.enabled = false;
				return;
			}

			// With fewer than two points, the previous mesh and its visibility are kept.
			if(positions.Length < 2)
			{
				Debug.LogError("Less than two positions");
				return;
			}

			meshRenderer.enabled = true;
			this.positions = positions;

			// Unity rejects triangles that index past the current vertex count, so a larger vertex
			// set goes in before the triangles that use it.
			if(oldPositionCount < positions.Length)
			{
				mesh.vertices = GetVertices();
				mesh.triangles = GetTriangles();
			}
			else
			{
				mesh.triangles = GetTriangles();
				mesh.vertices = GetVertices();
			}
			
			mesh.RecalculateBounds();
			mesh.uv = new Vector2[mesh.vertices.Length];
			mesh.RecalculateNormals();
			mesh.Optimize();

			oldPositionCount = positions.Length;
		}

		private void Start()
		{
			if(started)
				return;

			meshRenderer = gameObject.GetComponent<MeshRenderer>();
            // Assigning through .material makes a per-renderer copy, so the colour change does not
            // touch the shared asset.
            meshRenderer.material = Material;
            meshRenderer.material.color = Color;
            MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			
			// Make sure we don't share meshes between game objects.
			mesh = new Mesh();
			meshFilter.mesh = mesh;

			// Vertices are in world coordinates, hence the object sits at the origin.
			gameObject.transform.position = Vector3.zero;

            // Starting capacity for 60 positions is 120 vertices and 59 * 6 = 354 triangle
            // indices. Both arrays only grow.
            verticesArray = new Vector3[DefaultPathLenght * 2];
            trianglesArray = new int[(DefaultPathLenght - 1) * 6];
			
			started = true;
		}
		
		/// <summary>
		/// Restituisce la direzione dell'offset dato il vettore del punto medio precedente (first), il vettore del punto medio (second) e il vettore del punto medio successivo (third).
		/// Quando almeno due argomenti sono uguali, viene fatta un'approssimazione che tiene conto di essi.
		/// </summary>
		private Vector3 GetDirOfOffset(Vector3 first, Vector3 second, Vector3 third)
		{
			// Equal neighbours form no corner, so the two-point perpendicular is used instead.
			if(first == second)
				return GetDirOfOffset(second, third);
			if(second == third)
				return GetDirOfOffset(first, second);

			first = new Vector3(first.x, 0, first.z);
			second = new Vector3(second.x, 0, second.z);
			third = new Vector3(third.x, 0, third.z);

			// The unit vectors from each neighbour toward the middle add up to the corner's
			// bisector, pointing out of the turn. The points are flattened first so height changes
			// do not tilt it. On a straight line the two cancel to zero, and the segment
			// perpendicular is used.
			Vector3 dir = ((second - first).normalized + (second - third).normalized).normalized;
			if(dir == Vector3.zero)
			{
				return GetDirOfOffset(first, second);
			}

			return dir;
		}
		
		/// <summary>
		/// Restituisce la direzione dell'offset data i vettori della prima e della seconda posizione.
		/// Utilizzza dei pseudo vettori che non rappresentano la posizione reale del vettore.
		/// </summary>
		private Vector3 GetDirOfOffset(Vector3 first, Vector3 second)
		{
			// Crossing the segment with a vector to a point straight above second gives a
			// horizontal perpendicular. Example: first at the origin and second at (10,0,0) give
			// (0,0,20), normalised to (0,0,1). Equal inputs give zero, which collapses the ribbon
			// there.
			Vector3 pseudoThird = new Vector3(second.x, second.y + OffsetForPseudoPoint * 2, second.z);

			Vector3 secondFirst = second - first;
			Vector3 thirdFirst = pseudoThird - first;

			return Vector3.Cross(secondFirst, thirdFirst).normalized;
		}
		
		/// <summary>
		/// Restituisce un array delle posizioni da utilizzare per la costruzione della mesh.
		/// </summary>
		private Vector3[] GetVertices()
		{
			// Il doppio perchè per ogni vertice ci vogliono 2 vertici per ogni angolo (totale)
			int vertexCount = positions.Length * 2;

            // Grows with 20 spare vertices, room for ten more positions. The unused tail is zeroed
            // below.
            if(verticesArray.Length < vertexCount)
                verticesArray = new Vector3[vertexCount + 20];
			
			for(int i = 0; i < positions.Length; i++)
			{
				// Obtain left and right offset

				int firstIndex = i * 2;
				Vector3 leftOffset;

				int secondIndex = i * 2 + 1;
				Vector3 rightOffset;

				if(i == 0)
				{
                    Vector3 dirOfOffset = GetDirOfOffset(positions[0], positions[1]) * (Width / 2);
                    leftOffset = positions[0] + dirOfOffset;
					rightOffset = positions[0] - dirOfOffset;
				}
				
				else if(i == positions.Length - 1)
				{
                    // The perpendicular is taken on the reversed segment, so subtracting it keeps
                    // left on the same side as at index 0.
                    Vector3 dirOfOffset = GetDirOfOffset(positions[i], positions[i - 1]) * (Width / 2);
                    leftOffset = positions[i] - dirOfOffset;
					rightOffset = positions[i] + dirOfOffset;
				}

				else
				{
					var previous = positions[i - 1];
					var current = positions[i];
					var next = positions[i + 1];

                    Vector3 dirOfOffset = GetDirOfOffset(previous, current, next);
                    Vector3 dirOfBisec = dirOfOffset * (Width / 2);

                    // The bisector points out of the turn. The sign flips it so left and right
                    // vertices stay on the same sides as at the ends.
                    int turnSign = IsRightTurn(dirOfOffset, previous, current) ? -1 : 1;
                    // CalculateSimplePath repeats the first position. IsRightTurn then compares
                    // against a zero vector and returns false, so -1 is forced to match the index
                    // 0 rule, left = position + offset.
                    if (i == 1 && positions[i - 1] == positions[i])
                    {
                        turnSign = -1;
                    }

                    leftOffset = positions[i] - dirOfBisec * turnSign;
                    rightOffset = positions[i] + dirOfBisec * turnSign;
				}

                verticesArray[firstIndex] = new Vector3(leftOffset.x, Y, leftOffset.z);
                verticesArray[secondIndex] = new Vector3(rightOffset.x, Y, rightOffset.z);
			}

            // Se ci sono pointer vecchi, sostituisci la loro posizione con nullVector
            for (int i = vertexCount; i < verticesArray.Length; i++)
            {
                verticesArray[i] = nullVector;
            }

            return verticesArray;
		}
		
		/// <summary>
		/// Restituisce un array mesh triangles utilizzabile nella mesh.<br/>
		/// I triangles che utilizzazno dei vertici-pointer vecchi e inutilizzati sono cmq ripresi!!!
		/// </summary>
		private int[] GetTriangles()
		{
			// Six indices per segment. Segment i joins vertices 2i, 2i+1, 2i+2 and 2i+3 as
			// triangles (2i+3, 2i+1, 2i) and (2i+3, 2i, 2i+2); for i = 0 these are (3,1,0) and
			// (3,0,2).
			int indexCount = (positions.Length - 1) * 6;

			// Grows with 54 spare indices, room for nine more segments.
			if(trianglesArray.Length < indexCount)
				trianglesArray = new int[indexCount + 54];

			// Alla fine del For ogni triangolo, per essere ben definito, ha le coordinate dei suoi 3 vertici nella mesh
			for(int i = 0; i < positions.Length - 1; i++)
			{
				// In ogni sua iterazione, costruisce due triangoli nella mesh uniti al triangolo precedente,
				// che formano un rettangolo spesso lungo la direzione dei nodi.

				// La creazione di triangoli è in senso ANTI-orario, ipotizzando che il rettangolo sia diviso da metà
				// orizzontalmente (se il rettangolo è più alto che largo) in due triangoli: questo serve a far guardare le texture
				// sul verso giusto, se si vuole :D
				trianglesArray[i * 6 + 0] = 3 + 2 * i;
				trianglesArray[i * 6 + 1] = 1 + 2 * i;
				trianglesArray[i * 6 + 2] = 0 + 2 * i;
				trianglesArray[i * 6 + 3] = 3 + 2 * i;
				trianglesArray[i * 6 + 4] = 0 + 2 * i;
				trianglesArray[i * 6 + 5] = 2 + 2 * i;
			}

			// Unused trailing indices become 0, forming degenerate triangles that draw nothing.
			for(int i = indexCount; i < trianglesArray.Length; i++)
				trianglesArray[i] = 0;

			return trianglesArray;
		}
		
		/// <summary>
		/// Confronta il vettore che descrive la direzione dell'offset del vettore mediano e restituisce true se esso descrive una
		/// curva a destra.
		/// </summary>
		private bool IsRightTurn(Vector3 dirOfBisec, Vector3 first, Vector3 second)
		{
			var dirOfOffset = GetDirOfOffset(first, second);
			// Prodotto scalare
			if(Vector3.Dot(dirOfOffset, dirOfBisec) > 0)
			{
				return true;
			}

			return false;
		}
	}
}
