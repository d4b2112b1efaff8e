using UnityEngine;
using UnityEngine.SceneManagement;

namespace WitchThief
{
}
