/*
 * Turns matched figures, delayed points and conditional fruits into per-cell detonation steps and
 * hands the resulting animation tasks to the task planner. A figure first goes through the special
 * fruit creators, then each of its points is processed: the cell loses one top layer, else its
 * fruit, else one bottom layer, each by trying the algorithm's calculator delegates in order. A
 * fruit result may queue neighbouring points with a delay; sendToAnimation then resolves those
 * neighbours, adds score actions when allowScore is set, and schedules everything after a computed
 * start time. A FigureDetonation object carries the per-figure state: processed points, neighbour
 * delays, scores and animation actions.
 */
using System.Collections.Generic;

public class Core_CalculateDetonation {
  private Algorithm algorithm;
  private ShuffleMatch3Core core;
  public const int ScoreDuration = 1561;
  public const int ScoreDelay = 40;
  /// <summary>
  /// When false, assignScoreTasks returns at once, so no score actions are added and
  /// calculatedScore does not grow.
  /// </summary>
  public bool allowScore = false;

  /// <summary>
  /// Must run before any other member, since every detonation path reads algorithm or core; it also
  /// resets the accumulated score to zero.
  /// </summary>
  public void init(ShuffleMatch3Core newCore) {
    algorithm = newCore.algorithm;
    core = newCore;
    calculatedScore = 0;
  }

  /// <summary>
  /// Holds the running score XORed with KEY; read and write it only through calculatedScore so the
  /// value round-trips correctly.
  /// </summary>
  int _calculatedScore;
  const int KEY = 17449141;

  /// <summary>
  /// Getter and setter apply the same XOR, so a written value reads back unchanged: writing 5
  /// stores 5 ^ KEY, and reading gives (5 ^ KEY) ^ KEY = 5.
  /// </summary>
  public int calculatedScore {
    get { return _calculatedScore ^ KEY;}
    set { _calculatedScore = value ^ KEY; }
  }

  public void addCalculatedScore(int scoreDiff) {
    calculatedScore += scoreDiff;
  }

  /// <summary>
  /// Runs the layer calculators in list order and stops at the first result that forbids
  /// propagation; otherwise the value returned is that of the last calculator run, which may be
  /// null. After one non-null result at a point, the point is in processedNeigboors, so later layer
  /// removals at that point in the same FigureDetonation return null. A non-null result also gives
  /// a conditional fruit in the cell its chance to detonate.
  /// </summary>
  LayerDetonationResult detonateLayers(List<LayerDetonationCalculator> list, int delay, FigureDetonation info, Point point, Cell cell, bool is_neighboor, CellDetonationAnimationArguments animationArguments = null) {
    if (info.processedNeigboors.Contains(point)) {
      return null;
    }

    LayerDetonationResult result = null;
    foreach (LayerDetonationCalculator layerDetonationCalculator in list) {
      result = layerDetonationCalculator(delay, info, point, cell, is_neighboor, animationArguments);
      if (result != null && !result.allowPropagation) {
        break;
      }
    }

    if (result != null) {
      info.processedNeigboors.Add(point);
      processConditionalFruits(delay, info, point, cell, is_neighboor);
    }
      
    return result;
  }

  FruitDetonationResult processConditionalFruits(int delay, FigureDetonation info, Point point, Cell cell, bool is_neighboor) {
    if (algorithm.calculatorConditionalFruit.Count == 0) {
      return null;
    }
      
    if (Cell.hasFruit(cell) && cell.fruit.isConditionalFruit) {
      return removeOneConditionalFruit(delay, info, point, cell, is_neighboor);
    }

    return null;
  }

  LayerDetonationResult removeOneTopLayer(int delay, FigureDetonation info, Point point, Cell cell, bool is_neighboor, CellDetonationAnimationArguments animationArguments = null) {
    return detonateLayers(algorithm.calculatorTopLayers, delay, info, point, cell, is_neighboor, animationArguments);
  }

  LayerDetonationResult removeOneBottomLayer(int delay, FigureDetonation info, Point point, Cell cell, bool is_neighboor, CellDetonationAnimationArguments animationArguments = null) {
    return detonateLayers(algorithm.calculatorBottomLayers, delay, info, point, cell, is_neighboor, animationArguments);
  }

  /// <summary>
  /// Unlike detonateLayers, this stops at the first non-null result. Only neighbour hits mark the
  /// point in processedNeigboors, so a figure point can still lose its bottom layer afterwards in
  /// processFigurePoint.
  /// </summary>
  FruitDetonationResult removeFruitByFunctions(List<FruitDetonationCalculator> list, int delay, FigureDetonation info, Point point, Cell cell, bool is_neighboor, CellDetonationAnimationArguments animationArguments = null) {
    FruitDetonationResult result = null;
    foreach (FruitDetonationCalculator fruitDetonationCalculator in list) {
      result = fruitDetonationCalculator(delay, info, point, cell, is_neighboor, animationArguments);
      if (result != null) {
        break;
      }
    }
      
    if (result != null && is_neighboor) {
      info.processedNeigboors.Add(point);
    }
      
    return result;
  }

  FruitDetonationResult removeOneFruit(int delay, FigureDetonation info, Point point, Cell cell, bool is_neighboor, CellDetonationAnimationArguments animationArguments = null) {
    return removeFruitByFunctions(algorithm.calculatorFruit, delay, info, point, cell, is_neighboor, animationArguments);
  }

  FruitDetonationResult removeOneConditionalFruit(int delay, FigureDetonation info, Point point, Cell cell, bool is_neighboor, CellDetonationAnimationArguments animationArguments = null) {
    var result = removeFruitByFunctions(algorithm.calculatorConditionalFruit, delay, info, point, cell, is_neighboor, animationArguments);
    if (result != null) {
      return result;
    }

    return null;
  }

  /// <summary>
  /// Stores the table's neighbour points of point with the given delay in info.nearbyDelay, which
  /// processNeighboors walks later.
  /// </summary>
  void findNearbyPoints(int delay, FigureDetonation info, Point point) {
    info.setNearbyDelay(algorithm.table.getCellNeighboursPoints(point), delay);
  }

  /// <summary>
  /// Each pass iterates over a copy, so info.nearbyDelay may change while its entries are
  /// processed. If the entry count changed during a pass, another pass runs over the new contents.
  /// Points already handled return early in processNeighboorPoint, so repeated passes do not
  /// detonate them again.
  /// </summary>
  void processNeighboors(FigureDetonation info) {
    Dictionary<Point, int> saved = null;
    do {
      saved = new Dictionary<Point, int>(info.nearbyDelay);
      foreach (KeyValuePair<Point, int> kv in saved) {
        Point point = kv.Key;
        int delay = kv.Value;
        processNeighboorPoint(info, point, delay);
      }
    }while(saved.Count != info.nearbyDelay.Count);
  }

  /// <summary>
  /// Neighbours are resolved before scoring because assignScoreTasks only scores points that
  /// already have animation actions. All tasks must exist before the start time is taken from them.
  /// When the figure must wait for falling fruit, the start is pushed back to the latest delay
  /// above its animated points.
  /// </summary>
  public void sendToAnimation(FigureDetonation info, int pause_before_start = 0) {
    processNeighboors(info);

    assignScoreTasks(info, allowScore);

    var list = info.getAllAnimationTasks();
    var startTime = algorithm.taskPlanner.getMinStartDelay(list, pause_before_start);
    if (info.waitUntilMovedownDoneBeforeDetonation) {
      var min = getDetonationMinDelayBasedOnUpperFruits(info, pause_before_start);
      if (min > startTime) {
        startTime = min;
      }
    }
    algorithm.taskPlanner.addTasksWithDelayAsLastTimeframe(startTime, list);
  }

  /// <summary>
  /// Gathers the delays that fallDown reports above every animated point and returns the largest,
  /// or 0 when there are none; for example, delays 120 and 300 give 300.
  /// </summary>
  int getDetonationMinDelayBasedOnUpperFruits(FigureDetonation info, int pause_before_start) {
    Dictionary<Point, int> dict = new Dictionary<Point, int>();
    foreach (Point point in info.animationActions.Keys) {
      core.fallDown.getDelaysOverPoint(point, dict, pause_before_start);
    }

    int min = 0;
    foreach (int delay in dict.Values) {
      if (delay > min) {
        min = delay;
      }
    }
    return min;
  }

  /// <summary>
  /// The figure score is first added at the figure centre, so it is shown like any other point
  /// score. A score is shown only when it is nonzero and its point has at least one animation
  /// action. It starts ScoreDelay after that point's first action: an action at 200 gives a popup
  /// at 240. The same amount is added to calculatedScore and to the animation's score solver.
  /// </summary>
  void assignScoreTasks(FigureDetonation info, bool allow_score) {
    if (!allow_score) return;

    if (info.figureScore != 0) {
      info.addPointScore(info.figureCenter, info.figureScore, info.figureCenterFruit);  
    }

    foreach (KeyValuePair<Point, ScorePoint> kv in info.scores) {
      var score = kv.Value;
      var point = kv.Key;
      if (score.score != 0 && info.animationActions.ContainsKey(point)) {
        var lst = info.animationActions[point];
        if (lst.Count > 0) {
          var act = lst[0];
          var time = act.startTime + ScoreDelay;
          StateChange sc = StateChange.create(CoreStates.ShowScore, point, ScoreDuration, time, 0, score);
          addCalculatedScore(score.score);
          info.addAnimationAction(point, sc);
          algorithm.animation.addScoreSolver(score.score);
        }
      }
    }
  }

  /// <summary>
  /// A neighbour hit removes one thing per cell, in priority order: top layer, else fruit, else
  /// bottom layer. Unlike a figure point, the fruit result is not used to strip a bottom layer or
  /// to propagate further, and markProcessed is not called.
  /// </summary>
  void processNeighboorPoint(FigureDetonation info, Point p, int delay) {
    if (info.processedNeigboors.Contains(p)) {
      return;
    }
    if (info.isProcessed(p)) {
      return;
    }

    Cell cell = algorithm.table.getCell(p);
    if (!Cell.canDetonateCell(cell)) {
      return;
    }

    if (cell.hasTopLayers) {
      removeOneTopLayer(delay, info, p, cell, true);
      return;
    }

    if (Cell.hasFruit(cell)) {
      removeOneFruit(delay, info, p, cell, true);
      return;
    }

    if (cell.hasBottomLayers) {
      removeOneBottomLayer(delay, info, p, cell, true);
    }
  }

  /// <summary>
  /// The point is marked processed before the cell is checked, so a cell that cannot detonate is
  /// also skipped on later visits. A point that isPointLocked reports as locked for lock_id is
  /// skipped without being marked.
  /// </summary>
  public void processFigurePoint(FigureDetonation info, Point p, int delay, int lock_id = 0, CellDetonationAnimationArguments animationArguments = null) {
    if (info.isProcessed(p)) {
      return;
    }
    if (info.isPointLocked(p, lock_id)) {
      return;
    }
    info.markProcessed(p);

    Cell cell = algorithm.table.getCell(p);
    if (!Cell.canDetonateCell(cell)) {
      return;
    }

    // A copy of the cell is kept before its top layer is removed, so its state before the
    // detonation stays available in detonatedTopLayersBeforeDetonation.
    if (cell.hasTopLayers) {
      saveTopLayerBeforeDetonation(p, cell, info);
      removeOneTopLayer(delay, info, p, cell, false);
      return;
    }

    if (Cell.hasFruit(cell)) {
      FruitDetonationResult result = removeOneFruit(delay, info, p, cell, false, animationArguments);
      if (result != null) {
        // A fruit result can ask for the bottom layer under the fruit to be removed as well, and
        // for the neighbours to be queued at the result's own propagation delay.
        if (result.removeBottomLayer) {
          removeOneBottomLayer(delay, info, p, cell, false);
        }
        if (result.propagateToNeighboors) {
          findNearbyPoints(result.propagateToNeighboorsDelay, info, p);
        }
      }
      return;
    }

    if (cell.hasBottomLayers) {
      removeOneBottomLayer(delay, info, p, cell, false);
    }
  }

  /// <summary>
  /// Only the first copy for each point is kept, so repeated top layer hits within one
  /// FigureDetonation preserve the earliest state.
  /// </summary>
  void saveTopLayerBeforeDetonation(Point point, Cell cell, FigureDetonation info) {
    Cell copy = new Cell();
    cell.copyTo(copy);
    if (!info.detonatedTopLayersBeforeDetonation.ContainsKey(point)) {
      info.detonatedTopLayersBeforeDetonation.Add(point, copy);
    }
  }

  /// <summary>
  /// The centre fruit is recorded before the special fruit creators run, so it is available to
  /// them; every figure point is then processed with the same delay.
  /// </summary>
  public void detonateFigureAndAnimate(Figure figure, int delay, int pause_before_start = 0) {
    FigureDetonation info = new FigureDetonation(figure);

    Cell cell = algorithm.table.getCell (info.figureCenter);
    if (Cell.hasFruit(cell)) {
      info.figureCenterFruit = cell.fruit;
    }
    foreach (var specialFruitsCreator in algorithm.specialFruitsCreators) {
      specialFruitsCreator(info);
    }
    foreach (Point p in info.figurePoints) {
      processFigurePoint(info, p, delay);
    }
    sendToAnimation(info, pause_before_start);
  }

  /// <summary>
  /// Sorts the caller's list in place by ascending getMinY, so figures with smaller minimum Y are
  /// detonated and scheduled first.
  /// </summary>
  public void detonateMultipleFiguresAndAnimate(List<Figure> figures, int delay, int pause_before_start = 0) {
    figures.Sort(delegate(Figure x, Figure y) {
      return x.getMinY() - y.getMinY();
    });
    foreach (Figure figure in figures) {
      detonateFigureAndAnimate(figure, delay, pause_before_start);
    } 
  }

  /// <summary>
  /// Detonates a single conditional fruit outside any figure. Returns true when a conditional
  /// calculator produced a result, and animates that result only when it carries an info.
  /// </summary>
  public bool detonateConditionalPoint(int delay, Point point, Cell cell, bool is_neighboor, int pause_before_start = 0) {
    FruitDetonationResult result = processConditionalFruits(delay, null, point, cell, is_neighboor);

    if (result != null) {
      if (result.info != null) {
        sendToAnimation(result.info, pause_before_start);
      }
      return true;
    }

    return false;
  }
    
  /// <summary>
  /// Each delayed point becomes a one-point figure that is detonated and animated on its own with
  /// the given delay.
  /// </summary>
  public void detonateDelayedPoints(List<Point> list, int delay) {
    foreach (Point point in list) {
      Figure figure = Figure.createFromPoint(point);
      detonateFigureAndAnimate(figure, delay);
    }
  }

  /// <summary>
  /// Locks all expansion keys under one lock id, then processes each point into the existing info
  /// with its own delay from the dictionary.
  /// </summary>
  public void expandDetonation(Dictionary<Point, int> expansion, FigureDetonation info, CellDetonationAnimationArguments animationArguments = null) {
    var lock_id = info.lockExpansionPoints(expansion.Keys);
    foreach (KeyValuePair<Point, int> kv in expansion) {
      processFigurePoint(info, kv.Key, kv.Value, lock_id, animationArguments);
    }
  }
}
