/*
 * Immutable pair of star IDs describing one connection; AddParamsData appends IDA then IDB, in
 * that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class Line{

	public int IDA{
		get;
		private set;
	}

	public int IDB {
		get;
		private set;
	}

	public void AddParamsData(ref List<object> paramsData){
		paramsData.Add (IDA);
		paramsData.Add (IDB);
	}

	public Line (int idA, int idB){
		this.IDA = idA;
		this.IDB = idB;
	}

	public static Line PaseData (int idA, int idB){
		return new Line(idA, idB);
	}

}
