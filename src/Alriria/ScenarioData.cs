/*
 * A ScriptableObject asset that holds a serialized list of BaseCommand entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymemex.Utils;

namespace Alriria
{
  [Serializable]
  public class ScenarioData : ScriptableObject
  {
    public List<BaseCommand> commandList;
  }
}
