using UnityEngine;

/// <summary>
/// Empty components. They add no behaviour when attached.
/// </summary>
public class ACampus : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}

public class AEducation : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

public class ASubject : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}


public class CamPusData
{

    /// <summary>
    /// Values are explicit, so reordering members does not change their numbers.
    /// </summary>
    public enum CampusName
    {
        PrimarySchool = 1,
        MiddleSchool = 2,
        HighSchool = 3,
        University = 4
    }
}

public class EducationData
{

    public enum EducationName
    {
        Pupil = 1,
        MiddleSchoolStudent = 2,
        HighSchoolStudent = 3,
        Undergraduate = 4,
        Master = 5,
        Doctor = 6
    }
}

public class PlayerCampusInfo : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

public class SubjectData
{
    public enum SubjectName
    {
        Subject00 = 0,
        Subject01 = 1,
        Subject02 = 2,
        Subject03 = 3,
        Subject04 = 4,
        Subject05 = 5,
        Subject06 = 6,
        Subject07 = 7,
        Subject08 = 8,
        Subject09 = 9,
        Subject10 = 10,
        /// <summary>
        /// Values 11 to 99 have no name. Casting one of them gives an unnamed enum value.
        /// </summary>
        SubjectExamination = 100,
    }
}
