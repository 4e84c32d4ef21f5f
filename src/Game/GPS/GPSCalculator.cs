using System.Collections.Generic;
using Game.Traffic;
using UnityEngine;
using Game.GlobalComponent;

namespace Game.GPS
{
	/// <summary>
	/// Static lookup over the traffic road nodes. Init must run before any search: until then
	/// sectorLineCount is zero, and the sector math divides by it and takes remainders by it.
	/// </summary>
	public static class  GPSCalculator
    {
		/// <summary>
		/// Used only by the array-traversal searches. It keeps any null entries, which Init leaves
		/// out of the sector map.
		/// </summary>
		private static RoadPoint[] roadPoints;

		/// <summary>
		/// Dimensione del settore in metri
		/// </summary>
		private static float sectorSize;

		/// <summary>
		/// Numero di settori in una linea (assumendo che siano quadrati)
		/// </summary>
		private static int sectorLineCount;

		/// <summary>
		/// Raggio di ricerca nodi in metri
		/// </summary>
		private static float maxRadiusForRoadsSearch = 50f;

		// Oggetto tavola-hash
		private static IDictionary<int, List<RoadPoint>> roadPointsMap = new Dictionary<int, List<RoadPoint>>();

		/// <summary>
		/// Metodo di inizializzazione del GPSCalculator
		/// </summary>
		/// <param name="roadPointsArray">Array dei RoadPoint completo (preso dal Traffic Manager)</param>
		public static void Init(RoadPoint[] roadPointsArray)
		{
			roadPoints = roadPointsArray;
			roadPointsMap.Clear();

			// Replaces the 50 m default, so that value only applies before Init.
			maxRadiusForRoadsSearch = TrafficManager.NodesMaxDistance;

			sectorSize = SectorManager.Instance.SectorSize;
			sectorLineCount = SectorManager.Instance.SectorLineCount;

			// Files every non-null node under its sector index. The lists therefore hold no nulls,
			// and a sector without nodes has no key.
			for(int i = 0; i < roadPointsArray.Length; i++)
			{
				if(roadPointsArray[i] == null)
					continue;

				RoadPoint roadPoint = roadPointsArray[i];

				// The searches below rebuild sector indices as column + row * sectorLineCount, so
				// GetSector has to use the same layout.
				int sector = SectorManager.Instance.GetSector(roadPoint.Point);

				// Se il settore già esiste, aggiunge il nodo alla lista dei nodi del settore
				if(roadPointsMap.TryGetValue(sector, out List<RoadPoint> sectorRoadPointsList))
					sectorRoadPointsList.Add(roadPoint);

				// Altrimenti, ne crea uno nuovo per conterrà il nodo attuale
				else
				{
					sectorRoadPointsList = new List<RoadPoint>();
					roadPointsMap.Add(sector, sectorRoadPointsList);
					sectorRoadPointsList.Add(roadPoint);
				}
			}
		}

        # region GPS functions

        /// <summary>
        /// Calcola la distanza tra un punto e una retta in un piano, a partire da un punto della retta e da un altro punto della retta
        /// </summary>
        /// <param name="point">Punto di cui calcolare la distanza</param>
        /// <param name="pointOnLineA">Primo punto della retta di riferimento</param>
        /// <param name="pointOnLineB">Secondo punto della retta di riferimento</param>
        /// <returns>Distanza tra il punto e la retta</returns>
        public static float DistanceBetweenPointAndLine(Vector3 point, Vector3 pointOnLineA,
            Vector3 pointOnLineB)
        {
            // Distance = |(A - P) x (B - A)| / |B - A|, which also holds in 3D. Example: P
            // (0,0,5), A at the origin and B (10,0,0) give |(0,-50,0)| / 10 = 5. A and B must
            // differ, or this is 0 / 0.
            Vector3 crossProduct = Vector3.Cross(pointOnLineA - point, pointOnLineB - pointOnLineA);
            return crossProduct.magnitude / (pointOnLineB - pointOnLineA).magnitude;
        }

        /// <summary>
        /// Calcola la distanza tra un punto e un segmento di retta in un piano, usando come riferimento i due estremi del segmento
        /// </summary>
        /// <param name="point">Punto di cui calcolare la distanza</param>
        /// <param name="segmentEndA">Primo estremo del segmento</param>
        /// <param name="segmentEndB">Secondo estremo del segmento</param>
        /// <returns>Distanza tra il punto e lil segmento</returns>
        public static float DistanceBetweenPointAndSegment(Vector3 point, Vector3 segmentEndA,
            Vector3 segmentEndB)
        {
            // Find the closest endPoint to the position
            Vector3 closestEndpoint = Vector3.Distance(point, segmentEndA) < Vector3.Distance(point, segmentEndB)
                ? segmentEndA
                : segmentEndB;

            // The perpendicular distance applies only when the projection falls inside the
            // segment. Past either end, the nearer endpoint is the closest point.
            if (IsThePointBetweenSegmentEnds(point, segmentEndA, segmentEndB)) 
                return DistanceBetweenPointAndLine(point, segmentEndA, segmentEndB);
            
            return Vector3.Distance(closestEndpoint, point);
        }

        /// <summary>
        /// Calcola se il punto passato è interno agli estremi del segmento di riferimento
        /// </summary>
        /// <param name="point">Punto di cui calcolare la distanza</param>
        /// <param name="segmentEndA">Primo estremo del segmento</param>
        /// <param name="segmentEndB">Secondo estremo del segmento</param>
        /// <returns>La condizione</returns>
        public static bool IsThePointBetweenSegmentEnds(Vector3 point, Vector3 segmentEndA,
            Vector3 segmentEndB)
        {
            // Testing the angle at the nearer end is enough. If the point projected beyond the far
            // end, that end would be the nearer one. When the distances tie, B counts as the near
            // end.
            Vector3 nearEnd;
            Vector3 farEnd;

            // Closest endpoint to the point
            if (Vector3.Distance(point, segmentEndA) < Vector3.Distance(point, segmentEndB))
            {
                nearEnd = segmentEndA;
                farEnd = segmentEndB;
            }
            // Closest endpoint to the point
            else
            {
                nearEnd = segmentEndB;
                farEnd = segmentEndA;
            }

            /*
             * Se l'angolazione fra la retta che unisce il punto iniziale del segmento
             * e il punto e la retta che unisce il punto iniziale del segmento e il punto
             * finale del segmento è minore di 90°, allora il punto si trova interno all'intervallo
             * e si può usare il metodo della retta
             */
            return Vector3.Angle(farEnd - nearEnd, point - nearEnd) < 90.0f;
        }

        #endregion

        #region Pathfinder

        /// <summary>
		/// Calcola il percorso dato un LineGPS (e, quindi, un pathfinder ad esso associato)
		/// </summary>
		/// <param name="playerPos">Posizione del giocatore</param>
		/// <param name="gpsLine">Entita-linea tra origine e destinazione</param>
		/// <param name="advancedLogic">Calcola il percorso in maniera più precisa ma costosa</param>
		public static void CalculatePath(Vector3 playerPos, GPSManager.GPSLine gpsLine, bool advancedLogic = false)
		{
			//--------------------- Chiama il giusto metodo di calcolo del percorso con la giusta entità-linea

			if(!advancedLogic)
				CalculateSimplePath(playerPos, gpsLine.TargetPos, out gpsLine.PathArray, gpsLine.PathFinderForLine);
			else
				CalculateAdvancedPath(playerPos, gpsLine.TargetPos, out gpsLine.PathArray, gpsLine.PathFinderForLine);
		}

		/// <summary>
		/// Metodo per calcolare il percorso tra due posizioni (inizio e destinazione).<br/>
		/// È un metodo semplice, vicino al nodo-strada nel target, senza svingolamenti eccessivi
		/// </summary>
		/// <param name="playerPos">Posizione del giocatore</param>
		/// <param name="targetPos">Posizione del bersaglio</param>
		/// <param name="pathArray">Array che contiene il percorso</param>
		/// <param name="algorithm">pathfinder adibito al calcolo del percorso per la specifica linea GPS</param>
		private static void CalculateSimplePath(Vector3 playerPos, Vector3 targetPos, out Vector3[] pathArray, PathFinderAlgorithm algorithm)
		{
			// Both ends snap to the nearest node found by the sector search. Either can be null
			// when no sector holds a node, and GetPath receives it as is.
			RoadPoint startRoadPoint = GetNearestNodeBySectors(playerPos);
			RoadPoint endRoadPoint = GetNearestNodeBySectors(targetPos);

            List<RoadPoint> path = algorithm.GetPath(startRoadPoint, endRoadPoint);

            Vector3[] pathVectors = ConvertPathToPositionsArray(path, algorithm);

            // No route from the finder: the out array is null.
            if(pathVectors == null)
            {
				pathArray = null;
				return;
            }

			// Mette due nodi alla fine corrispondenti alle posizioni del player e del target
			pathVectors[0] = pathVectors[1];
			// ConvertPathToPositionsArray leaves slots 0 and Length - 1 as zero vectors. Copying
			// their neighbours fills them, which leaves duplicated end points; the renderer's
			// equal-point branches cover these.
			pathVectors[pathVectors.Length - 1] = pathVectors[pathVectors.Length - 2];

			pathArray = pathVectors;
		}

		/// <summary>
		/// Metodo per calcolare un percorso più preciso.<br/>
		/// Tiene conto della direzione del player e del target per calcolare il punto da cui inizierà il tragitto. <br/>
		/// </summary>
		/// <param name="playerPos">Posizione del giocatore</param>
		/// <param name="targetPos">Posizione del bersaglio</param>
		/// <param name="pathArray">Array che conterrae il percorso</param>
		/// <param name="algorithm">pathfinder adibito al calcolo del percorso per la specifica linea GPS</param>
		private static void CalculateAdvancedPath(Vector3 playerPos, Vector3 targetPos, out Vector3[] pathArray, PathFinderAlgorithm algorithm)
		{
			// Ricercano i nodi più vicini al giocatore o alla sua destinazione. 
			// Lo fanno calcolando tutti i nodi che cadono dentro un dato raggio e
			// selezionando il più vicino ad essi ma ignorando il più vicino di tutti
			RoadPoint startRoadPoint = GetNearestNodeGivenRoads(playerPos);
			RoadPoint endRoadPoint = GetNearestNodeGivenRoads(targetPos);

			List<RoadPoint> path = algorithm.GetPath(startRoadPoint, endRoadPoint);

			// Converte il RoadPoint-path in un Vector3-path
			Vector3[] pathVectors = ConvertPathToPositionsArray(path, algorithm);
			// The code below treats [0] as the target slot, [1] as the end node, [Length - 2] as
			// the start node and [Length - 1] as the player slot. Its indexing needs at least one
			// road node, so Length must be at least 3.
			if(pathVectors == null)
			{
				pathArray = null;
				return;
			}

			// Modifica il vettore calcolato con il metodo semplice: aggiunge dei punti finali più precisi per migliore precisione sulla traiettoria

			RoadPoint startRoadPointNormal; // Il nodo più vicino alla strada più vicina
			Vector3 playerNearestPositionOnRoad = CalculateNearestPointOfRoad(playerPos, startRoadPoint, out startRoadPointNormal); // Posizione più vicina sulla strada rispetto alla start
			// Vector3 == is Unity's approximate comparison, so nodes match by position. If the
			// player projects onto the segment running to the next route node, the start node lies
			// behind the player. Replacing it with the projected point keeps the line from
			// doubling back.
			if(startRoadPointNormal != null)
			{
				// Se il nodo normale è esattamente il nodo antecedente al start, sostituisce quest'ultimo con la nuova posizione
				if(startRoadPointNormal.Point == pathVectors[pathVectors.Length - 3])
					pathVectors[pathVectors.Length - 2] = playerNearestPositionOnRoad;
			}

			// Aggiunge il punto più vicino della strada alla fine del path (che è il punto iniziale in questo caso)
			pathVectors[pathVectors.Length - 1] = playerNearestPositionOnRoad;
			
			RoadPoint endRoadPointNormal; // Il nodo più vicino alla strada più vicina
			Vector3 targetNearestPositionOnRoad = CalculateNearestPointOfRoad(targetPos, endRoadPoint, out endRoadPointNormal); // Posizione più vicina sulla strada rispetto alla destinazione
			// Same rule at the target end, using the node before the end node.
			if(endRoadPointNormal != null)
			{
				// Se il nodo normale è esattamente il secondo nodo del percorso (ignorando il primo, nel metodo semplice, che è il target petro), 
				// sostituisce quest'ultimo con la nuova posizione
				if(endRoadPointNormal.Point == pathVectors[2])
					pathVectors[1] = targetNearestPositionOnRoad;

			}

			// Aggiuge il punto più vicino della strada all'inizio del path (finale in questo caso, gli array funzionano tipo contrario) 
			pathVectors[0] = targetNearestPositionOnRoad;

			// Modifica le nuove posizioni per migliorare la percorribilita (tipo quando si vuole girare su una svolta)
			if(PlayerAndTargetOnSameRoad(startRoadPoint, startRoadPointNormal, endRoadPoint, endRoadPointNormal))
			{
				pathVectors[pathVectors.Length - 2] = playerNearestPositionOnRoad;	// Inizio
				pathVectors[1] = targetNearestPositionOnRoad;						// Fine
			}

			pathArray = pathVectors;
		}

        #endregion

        #region GetNearestNode

        /// <summary>
        /// Calcola i nodi in linea retta e ricerca il più vicino ad essi,<br/>
        /// ESCLUDENDO IL NODO PIÚ VICINO ALLA POSIZIONE PASSATA!
        /// </summary>
        /// <param name="targetPos">Posizione</param>
        /// <returns></returns>
        private static RoadPoint GetNearestNodeGivenRoads(Vector3 targetPos)
		{
			// Takes every node in the sectors covering the search square, not only those within
			// the radius. It then measures each road segment leaving them. The result is the
			// nearer end of the closest segment, and that end can be the nearest node itself.
			List<RoadPoint> roadPoints = GetNodesInRadiusBySectors(targetPos, maxRadiusForRoadsSearch /* metri circa*/);
			if(roadPoints.Count == 0)
				return GetNearestNodeBySectors(targetPos);

			// The seed needs roadPoints[0] to have at least one link; a node without links throws
			// here.
			RoadPoint closestRPoint = roadPoints[0];
			RoadPoint closestLink = closestRPoint.RoadLinks[0].Link;
			float minimumDistance = DistanceBetweenPointAndSegment(targetPos, closestRPoint.Point, closestLink.Point);

			List<RoadPoint> computed = new List<RoadPoint>();

			for(int i = 0; i < roadPoints.Count; i++)
			{
				RoadPoint point = roadPoints[i];
				for(int j = 0; j < point.RoadLinks.Length; j++)
				{
					RoadPoint link = point.RoadLinks[j].Link;

					// A link to an already processed node is skipped. Its segment was measured
					// from that node if the link runs both ways.
					if(computed.Contains(link))
						continue;

					float distance = DistanceBetweenPointAndSegment(targetPos, point.Point, link.Point);

					if(distance < minimumDistance)
					{
						minimumDistance = distance;
						closestRPoint = point;
						closestLink = link;
					}
				}

				computed.Add(point);
			}

			// The link end can lie outside the searched sectors.
			return (Vector3.Distance(closestRPoint.Point, targetPos) < Vector3.Distance(closestLink.Point, targetPos))
				? closestRPoint : closestLink;
		}

		/// <summary>
		/// Data una posizione e un raggio in metri, ritorna la lista dei nodi che stanno all'interno del raggio <br/>
		/// METODO MENO OTTIMIZZATO - O(n)
		/// Itera sull'intero array di nodi
		/// </summary>
		/// <param name="centerPos">Posizione del player o bersaglio</param>
		/// <param name="radius">Raggio di ricerca (in metri)</param>
		/// <returns></returns>
		private static List<RoadPoint> GetNodesInRadiusByArrayTraversal(Vector3 centerPos, float radius)
		{
			List<RoadPoint> inRadius = new List<RoadPoint>();

			// Filters by true distance, with the radius inclusive.
			for(int i = 0; i < roadPoints.Length; i++)
				if(Vector3.Distance(roadPoints[i].Point, centerPos) <= radius)
					inRadius.Add(roadPoints[i]);

			return inRadius;
		}

		/// <summary>
		/// Data una posizione e un raggio in metri, ritorna la lista dei nodi che stanno all'interno del raggio <br/>
		/// METODO PIÚ OTTIMIZZATO - Richiede il Settore
		/// Itera su un numero limitato di settori e aggiunge i loro nodi alla lista
		/// </summary>
		/// <param name="centerPos">Posizione del player o bersaglio</param>
		/// <param name="radius">Raggio di ricerca (in metri)</param>
		/// <returns></returns>
		private static List<RoadPoint> GetNodesInRadiusBySectors(Vector3 centerPos, float radius)
		{
			List<RoadPoint> inRadius = new List<RoadPoint>();
			int playerSector = SectorManager.Instance.GetSector(centerPos);

			Vector3 sectorCenter = SectorManager.Instance.GetSectorCenter(playerSector);

			// Posiziona l'origine al settore in basso a sinistra

			int playerSectorColumn = playerSector % sectorLineCount;
			// The column follows x and the row z. The loop rebuilds the index as i + j *
			// sectorLineCount.
			int playerSectorRow = playerSector / sectorLineCount;

			// Calcola il minimo indice di settore in x e il massimo
			float tangentMinXDistance = sectorCenter.x - sectorSize / 2 - (centerPos.x - radius);
			// Each value is how far the search square extends past that side of the current
			// sector; a negative value means it stays inside. Otherwise floor(d / size) + 1 more
			// sectors are added. Example: size 100, a sector spanning x 0..100, position x 10 and
			// radius 50 give d = 0 - (-40) = 40, so one sector to the left.
			float tangentMaxXDistance = (centerPos.x + radius) - (sectorCenter.x + sectorSize / 2);
			int minSectorColumn = tangentMinXDistance < 0 ? playerSectorColumn : playerSectorColumn - (int)(tangentMinXDistance / sectorSize) - 1;
			int maxSectorColumn = tangentMaxXDistance < 0 ? playerSectorColumn : playerSectorColumn + (int)(tangentMaxXDistance / sectorSize) + 1;

			// Calcola il minimo indice di settore in z e il massimo

			float tangentMinZDistance = sectorCenter.z - sectorSize / 2 - (centerPos.z - radius);
			float tangentMaxZDistance = (centerPos.z + radius) - (sectorCenter.z + sectorSize / 2);
			int minSectorRow = tangentMinZDistance < 0 ? playerSectorRow : playerSectorRow - (int)(tangentMinZDistance / sectorSize) - 1;
			int maxSectorRow = tangentMaxZDistance < 0 ? playerSectorRow : playerSectorRow + (int)(tangentMaxZDistance / sectorSize) + 1;

			// Controlla che gli indici non eccedano i limiti: eccedere significherebbe causare out of range exception
			minSectorColumn = Mathf.Clamp(minSectorColumn, 0, playerSectorColumn);
			// Together with the line above, this keeps the span on the grid while always including
			// the current sector.
			maxSectorColumn = Mathf.Clamp(maxSectorColumn, playerSectorColumn, sectorLineCount - 1);
			minSectorRow = Mathf.Clamp(minSectorRow, 0, playerSectorRow);
			maxSectorRow = Mathf.Clamp(maxSectorRow, playerSectorRow, sectorLineCount - 1);

			for(int i = minSectorColumn; i <= maxSectorColumn; i++)
			{
				for(int j = minSectorRow; j <= maxSectorRow; j++)
				{
					int sector = i + j * sectorLineCount;

					if(!roadPointsMap.ContainsKey(sector) || roadPointsMap[sector] == null || roadPointsMap[sector].Count == 0)
						continue;

					// Whole sectors are copied without a distance test, so the list can hold nodes
					// beyond the radius.
					foreach(RoadPoint sectorRoadPoint in roadPointsMap[sector])
						inRadius.Add(sectorRoadPoint);
				}
			}

			return inRadius;
		}

		/// <summary>
		/// Calcola il nodo più vicino data una posizioe <br/>
		/// METODO MENO OTTIMIZZATO - O(n)
		/// Analizza l'intero array di nodi
		/// </summary>
		/// <param name="targetPos">Posizione</param>
		/// <returns></returns>
		private static RoadPoint GetNearestNodeByArrayTraversal(Vector3 targetPos)
		{
			// Needs a non-empty array with no null entries. On ties the earlier node is kept.
			RoadPoint nearestRoadPoint = roadPoints[0];
			float minimumDistance = Vector3.Distance(nearestRoadPoint.Point, targetPos);
			for(int i = 1; i < roadPoints.Length; i++)
			{
				float distance = Vector3.Distance(roadPoints[i].Point, targetPos);
				if(minimumDistance > distance)
				{
					nearestRoadPoint = roadPoints[i];
					minimumDistance = distance;
				}
			}

			return nearestRoadPoint;
		}

		/// <summary>
		/// Calcola il nodo più vicino data una posizioe <br/>
		/// METODO PIÚ OTTIMIZZATO
		/// Analizza solo nodi relazionati al settore. Se non ne trova, il raggio aumenta e riprova con computazione associata.
		/// </summary>
		/// <param name="targetPos">Posizione</param>
		/// <returns></returns>
		private static RoadPoint GetNearestNodeBySectors(Vector3 targetPos)
        {
            int sector = SectorManager.Instance.GetSector(targetPos);

            // The node's own sector is checked first. Rings grow only while it and every earlier
            // ring are empty.
            RoadPoint resultRoadPoint = GetNearestNodeInSector(targetPos, sector);

            // Cerca finchè non trova un nodo

            List<int> ringSectors = new List<int>(); // Lista di settori per "anello" attorno al settore centrale

            int minColumn;
            int maxColumn;

            // Columns are index % sectorLineCount and rows index / sectorLineCount. Each pass
            // widens all four bounds by one.
            minColumn = maxColumn = sector % sectorLineCount; // Origin

            int minRow;
            int maxRow;

            minRow = maxRow = sector / sectorLineCount; // Origin

            // Stops at the first ring holding any node. It also stops once all four bounds have
            // left the grid, and then the result is null. Nodes in farther rings are not compared,
            // even if closer.
            while(resultRoadPoint == null && (minColumn >= 0 || maxColumn < sectorLineCount || minRow >= 0 || maxRow < sectorLineCount))
            {
                ringSectors.Clear();

                // Ogni cerchio è composto da due linee verticali e due linee orizzontali
                minColumn -= 1;
                maxColumn += 1;
                minRow -= 1;
                maxRow += 1;

                // Aggiunge la linea verticale superiore
                for(int i = minColumn; i <= maxColumn; i++)
                {
                    // A row outside the grid is skipped entirely.
                    if(minRow < 0)
                        break;

                    // A column outside the grid would wrap into the row before or after.
                    if(i < 0 || i >= sectorLineCount)
                        continue;

                    ringSectors.Add(i + minRow * sectorLineCount);
                }

                // Aggiunge la linea verticale inferiore

                for(int i = minColumn; i <= maxColumn; i++)
                {
                    if(maxRow >= sectorLineCount)
                        break;

                    // A column outside the grid would wrap into the row before or after.
                    if(i < 0 || i >= sectorLineCount)
                        continue;

                    ringSectors.Add(i + maxRow * sectorLineCount);
                }

                // Aggiunge la linea orizzontale sinistra

                for(int i = minRow + 1; i < maxRow; i++)
                {
                    // Rows run from minRow + 1 to maxRow - 1, so the corners already added with the
                    // rows are not added twice.
                    if(minColumn < 0)
                        break;

                    ringSectors.Add(minColumn + i * sectorLineCount);
                }

                // Aggiunge la linea orizzontale destra

                for(int i = minRow + 1; i < maxRow; i++)
                {
                    if(maxColumn >= sectorLineCount)
                        break;

                    ringSectors.Add(maxColumn + i * sectorLineCount);
                }

                resultRoadPoint = GetNearestNodeInSectorsList(targetPos, ringSectors);
            }


           return resultRoadPoint;
		}

		/// <summary>
		/// Restituisce, tra i nodi del RoadPoint associati ai settori passati in lista, il nodo più vicino alla posizione attuale
		/// </summary>
		/// <param name="targetPos">Posizione bersaglio</param>
		/// <param name="sectorsList">Lista di settori di cui conteggiare i nodi</param>
		/// <returns></returns>
		private static RoadPoint GetNearestNodeInSectorsList(Vector3 targetPos, List<int> sectorsList)
		{
			if(sectorsList == null || sectorsList.Count == 0)
				return null;

			if(sectorsList.Count == 1)
				return GetNearestNodeInSector(targetPos, sectorsList[0]);

			// Empty sectors contribute null entries, which GetNearestNodeInList skips.
			List<RoadPoint> nearestList = new List<RoadPoint>();

			// Per ognuno dei settori, calcola il nodo più vicino e appende la lista
			for(int i = 0; i < sectorsList.Count; i++)
				nearestList.Add(GetNearestNodeInSector(targetPos, sectorsList[i]));

			// Restituisce il nodo più vicino all'interno della lista
			return GetNearestNodeInList(targetPos, nearestList);

		}

		/// <summary>
		/// Restituisce il nodo più vicino dato un settore del RoadPoint e la posizione attuale del bersaglio/player
		/// </summary>
		/// <param name="targetPos">Posizione del target</param>
		/// <param name="sector">Settore associato ai nodi del RoadPoint</param>
		/// <returns></returns>
		private static RoadPoint GetNearestNodeInSector(Vector3 targetPos, int sector)
		{
			// Indices outside the grid, which the ring search produces at its edges, yield null.
			if(sector < 0 || sector >= sectorLineCount * sectorLineCount)
				return null;

			// Non è un settore occupato da nodi QUINDI nient'altro da fare qui
			if(!roadPointsMap.ContainsKey(sector) || roadPointsMap[sector] == null || roadPointsMap[sector].Count == 0)
				return null;
			
			// Se c'è un solo elemento nella lista
			if(roadPointsMap[sector].Count == 1)
				return roadPointsMap[sector][0];
			
			// Only a strictly smaller distance replaces the current node, so ties keep the earlier
			// one.
			RoadPoint resultRoadPoint = roadPointsMap[sector][0];
			float minDistanceFound = Vector3.Distance(targetPos, resultRoadPoint.Point);

			// Itera sui nodi legati al settore passato come parametro e salva il nodo più vicino, assieme alla distanza trovata
			// Continua ad iterare se la distanza attuale è minore di quella salvata
			for(int i = 1; i < roadPointsMap[sector].Count; i++)
			{
				RoadPoint currentRoadPoint = roadPointsMap[sector][i];
				float currentDistance = Vector3.Distance(targetPos, currentRoadPoint.Point);

				if(minDistanceFound > currentDistance)
				{
					resultRoadPoint = currentRoadPoint;
					minDistanceFound = currentDistance;
				}
			}

			return resultRoadPoint;
		}

		/// <summary>
		/// Restituisce il nodo più vicino data una posizione ed una lista di nodi passata
		/// </summary>
		/// <param name="targetPos">Posizione corrente (del player o bersaglio)</param>
		/// <param name="nodeList">Lista di nodi</param>
		/// <returns></returns>
		private static RoadPoint GetNearestNodeInList(Vector3 targetPos, List<RoadPoint> nodeList)
		{
			if(nodeList == null || nodeList.Count == 0)
				return null;

			// Se c'è un solo elemento nella lista
			if(nodeList.Count == 1)
				return nodeList[0];

			// Inizializza il nodo risultato e la distanza
			RoadPoint resultRoadPoint = null;
			float minDistanceFound = float.PositiveInfinity;

			// Itera sulla lista e ritorna il nodo più vicino
			for(int i = 0; i < nodeList.Count; i++)
			{
				RoadPoint current = nodeList[i];

				if(current == null)
					continue;

				float currentDistance = Vector3.Distance(targetPos, current.Point);
				if(minDistanceFound > currentDistance)
				{
					resultRoadPoint = current;
					minDistanceFound = currentDistance;
				}
			}

			return resultRoadPoint;
		}
        #endregion

		#region Path conversion utils

		/// <summary>
		/// Converte un path di RoadPoint in un path di vettori (posizioni)
		/// </summary>
		/// <param name="path">Path su cui lavorare</param>
		/// <returns></returns>
		private static Vector3[] ConvertPathToPositionsArray(List<RoadPoint> path, PathFinderAlgorithm algorithm)
		{
            // A null path means no route. An empty path yields two zero vectors.
            if (path == null)
				return null;

			// Two extra slots, [0] and [Count + 1], stay Vector3.zero for the caller to fill with
			// the end positions. Example: 4 nodes give 6 entries, with the nodes at 1..4.
			Vector3[] positions = new Vector3[path.Count + 2];
			bool invertedPath = algorithm.PathIsInverted();

			for(int i = 0; i < path.Count; i++)
			{
				// When PathIsInverted is false, the node order is reversed.
				int correctIndex = invertedPath ? i : path.Count - i - 1;
				positions[i + 1] = path[correctIndex].Point;
			}

			return positions;
		}

		/// <summary>
		/// Controlla se il nodo passato ha nodi opposti ad esso <br/>
		/// La funzione cerca il nodo opposto (se esiste) all'interno della RoadLinkList associata
		/// al nodo passato. Restituisce True se c'è, altrimenti False
		/// </summary>
		/// <param name="point">Posizione del player or target (punto)</param>
		/// <param name="closestNode">Nodo do cui controllare l'esistenza di nodi opposti ad esso</param>
		/// <param name="otherEndOfRoad">Il nodo opposto (null se false)</param>
		/// <returns>Condizione</returns>
		private static bool IsPointOppositeRoad(Vector3 point, RoadPoint closestNode, out RoadPoint otherEndOfRoad)
		{
			otherEndOfRoad = null;
			float maxCosine = 0;

			// Controlla tutti i nodi nella RoadLinkList del closestNode
			Vector3 toClosest = closestNode.Point - point;
			// Both vectors are unit length, so the dot is the cosine of the angle at closestNode
			// between the point and the candidate. A positive value means the point projects onto
			// the candidate's side of the node. The largest cosine, meaning the smallest angle,
			// wins, and maxCosine holds that cosine. If the point sits on the node, the
			// direction is zero, every dot is 0 and nothing is found.
			Vector3 directionToClosest = toClosest.normalized;
			for(int i = 0; i < closestNode.RoadLinks.Length; i++)
			{
				RoadPoint otherEndOfRoadCandidate = closestNode.RoadLinks[i].Link;

				Vector3 toOtherEndOfRoadCandidate = (closestNode.Point - otherEndOfRoadCandidate.Point).normalized;
				float cosine = Vector3.Dot(directionToClosest, toOtherEndOfRoadCandidate);

				if(cosine <= 0)
					continue;  // Angolo di almeno 90°

				if(otherEndOfRoad == null || cosine > maxCosine)
				{
					otherEndOfRoad = otherEndOfRoadCandidate;
					maxCosine = cosine;
				}
			}

			return otherEndOfRoad != null;
		}

		/// <summary>
		/// Controlla se i 4 nodi passati si trovano sullo stesso percorso stradale<br/>
		/// Se il target o il player si trovano su un percorso stradale stretto (con incrocio in mezzo),<br/>
		/// il metodo semplice di individuazione dei percorsi potrebbe calcolare dei vettori di posizioni errati
		/// </summary>
		/// <param name="closestNodeToPlayer">Node to verify</param>
		/// <param name="secondClosestNodeToPlayer">Node to verify</param>
		/// <param name="closestNodeTarget">Node to verify</param>
		/// <param name="secondClosestNodeTarget">Node to verify</param>
		/// <returns>Condizione</returns>
		private static bool PlayerAndTargetOnSameRoad(RoadPoint closestNodeToPlayer, RoadPoint secondClosestNodeToPlayer, RoadPoint closestNodeTarget, RoadPoint secondClosestNodeTarget)
		{
			// Null in any slot gives false, so a missing far node never counts as a shared road.
			if(closestNodeTarget == null || closestNodeToPlayer == null || secondClosestNodeTarget == null || secondClosestNodeToPlayer == null)
				return false;

			// The same unordered pair of nodes means the same segment, whichever end each search
			// found first.
			if(closestNodeTarget == closestNodeToPlayer && secondClosestNodeTarget == secondClosestNodeToPlayer)
				return true;

			if(closestNodeTarget == secondClosestNodeToPlayer && secondClosestNodeTarget == closestNodeToPlayer)
				return true;

			return false;
		}

		/// <summary>
		/// Calcola il punto più vicino sulla strada a cui appartiene il roadPoint ClosestRoadNode (secondo i calcoli del punto giusto) <br/>
		/// Le strade vengono rappresentate dalla loro linea mediana (punti associati ai RoadPoint)
		/// </summary>
		/// <param name="target">Posizione del punto</param>
		/// <param name="closestRoadNode">Nodo più vicino al punto passato - Assumendo che questo nodo si trovi accanto alla strada</param>
		/// <param name="secondRoadNode">Nodo associato all'altro capo della strada a cui appartiene il nodo</param>
		/// <returns>Posizione</returns>
		private static Vector3 CalculateNearestPointOfRoad(Vector3 target, RoadPoint closestRoadNode, out RoadPoint secondRoadNode)
		{
			Vector3 pos; // Posizione della soluzione

			if(IsPointOppositeRoad(target, closestRoadNode, out secondRoadNode))
			{
				Vector3 A = closestRoadNode.Point;
				Vector3 B = secondRoadNode.Point;

				// Distanza tra il punto target e l'asse mediano della strada
				float distance = DistanceBetweenPointAndLine(target, A, B);

				// Calcolo del punto più vicino del target

				float distanceNodes = Vector3.Distance(target, A);
				// Pythagoras: with perpendicular distance h and |target - A| = d, the projection
				// lies sqrt(d² - h²) from A along AB. Example: A at the origin, B (10,0,0) and
				// target (3,0,4) give h 4, d 5 and offset 3, so the result is (3,0,0). The
				// positive root fits because IsPointOppositeRoad only picks B on the target's side
				// of A. The offset is not capped at |AB|.
				float farthestDistanceFromNode = Mathf.Sqrt(distanceNodes * distanceNodes - distance * distance);

				pos = A + (B - A).normalized * farthestDistanceFromNode;
			} 

			// Se non esiste il nodo opposto al target, restituisce la posizione del nodo come punto più vicino
			
			else
				pos = closestRoadNode.Point;
			
			// With no such node, secondRoadNode stays null and the node itself is returned.
			return pos;
		}

		#endregion
	}
}
