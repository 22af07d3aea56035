// Stand-in for the Colorful package's camera effects: plain MonoBehaviours whose enabled is the
// effect being on.
using UnityEngine;

public class CC_DoubleVision : MonoBehaviour { }

public class CC_Vintage : MonoBehaviour { }

public class CC_RGBSplit : MonoBehaviour { }

public class CC_Glitch : MonoBehaviour { }

public class CC_HueSaturationValue : MonoBehaviour { }
