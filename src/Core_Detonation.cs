/*
 * Drives a full detonation turn. Swipe combos and matched figures are detonated, then conditional
 * fruits and delayed points, and the board falls down; this repeats until nothing moves and no
 * delayed point remains. startDetonation wraps the turn: it runs the start and finish callbacks,
 * swipes a non-matching move back, re-runs the cascade when finish callbacks add fruit, refreshes
 * possible moves, starts the animation and uses a move. currentIteration counts cascade rounds and
 * is shared by prepareForDetonation, detonateEverything and startDetonation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Core_Detonation {
  private Algorithm algorithm;
  private ShuffleMatch3Core core;
  public int currentIteration = 0;

  const int DetonationStartDelay_Swipe = 0;
  /// <summary>
  /// Pause before figure animations that do not come straight from a swipe; swipe-initiated ones
  /// start without a pause.
  /// </summary>
  const int DetonationStartDelay_Other = 50;

  public void init(ShuffleMatch3Core newCore) {
    algorithm = newCore.algorithm;
    core = newCore;
  }

  public CallbackVoid hookAddBonusScore;

  /// <summary>
  /// Starts animation calculation only when it is not already active. It resets the iteration to 1,
  /// which detonateEverything checks when a turn starts from iteration 1.
  /// </summary>
  public void prepareForDetonation(int iteration) {
    if (!core.gameRunner.calculationActive) {
      core.gameRunner.startAnimationCalculation();
    }
    currentIteration = 1;
  }

  /// <summary>
  /// hookAddBonusScore must be assigned before this is called, because it is invoked without a null
  /// check.
  /// </summary>
  public void addBonusScore() {
    core.gameRunner.startAnimationCalculation();
    hookAddBonusScore();
    algorithm.startAnimation();
  }

  bool isConditionalCell(Cell cell) {
    return Cell.hasFruit(cell) && cell.fruit.isConditionalFruit;
  }

  List<Point> getDelayedDetonationPoints() {
    List<Point> list = new List<Point>();
    algorithm.table.forEach(delegate(Cell cell, Point point) {
      if (Cell.isDelayedDetonation(cell)) {
        list.Add(point);
      }
    });
    return list;
  }
  
  /// <summary>
  /// Returns false for a null or empty list, which is always the case on the first pass of
  /// detonateAndFallDown.
  /// </summary>
  bool detonateDelayedPoints(List<Point> list) {
    if (list == null || list.Count == 0) {
      return false;
    }

    core.calculateDetonation.detonateDelayedPoints(list, 0);
    return true;
  }

  /// <summary>
  /// Scans every cell; detonated stays true once any conditional point has detonated.
  /// </summary>
  bool detonateConditionalFruits() {
    bool detonated = false;
    if (algorithm.calculatorConditionalFruit.Count != 0) {
      algorithm.table.forEach(delegate(Cell cell, Point point) {
        if (isConditionalCell(cell)) {
          bool c = core.calculateDetonation.detonateConditionalPoint(0, point, cell, false, DetonationStartDelay_Other);
          detonated = detonated || c;
        }
      });
    }
    return detonated;
  }

  /// <summary>
  /// The inner loop detonates, lets the fruit fall, and repeats while something moved. The outer
  /// loop repeats while the fall left delayed-detonation cells, which are detonated at the start of
  /// the next pass and followed by an extra fall. from_swipe is cleared after the first detonate,
  /// so only the first figure pass uses the swipe start delay. The step callbacks fire at most once
  /// per call. Returns whether any pass detonated anything.
  /// </summary>
  bool detonateAndFallDown(bool from_swipe) {
    List<Point> delayedList = null;
    bool any_detonated = false;
    bool step_notified = false;

    do {
      do {
        bool do_it_again = false;

        bool del_detonated = detonateDelayedPoints(delayedList);
        if (del_detonated) {
          core.fallDown.fallDown();
        }

        bool detonated = detonate(from_swipe);
        from_swipe = false;
        do_it_again = do_it_again || detonated || del_detonated;

        bool conditional_detonated = detonateConditionalFruits();
        do_it_again = do_it_again || conditional_detonated;

        if (!step_notified && do_it_again) {
          step_notified = true;
          notifyDetonationStep(currentIteration);
        }

        int amountMoved = core.fallDown.fallDown();

        delayedList = getDelayedDetonationPoints();

        any_detonated = any_detonated || do_it_again;

        if (amountMoved <= 0) {
          break;
        }
      }while(true);
    }while(delayedList != null && delayedList.Count > 0);

    return any_detonated;
  }

  /// <summary>
  /// Repeats whole cascades until one finds nothing to detonate.
  /// </summary>
  public void detonateAndFallDownMatching() {
    while (detonateAndFallDown(false)) {
    }
  }

  /// <summary>
  /// Only the first cascade is treated as coming from a swipe, because currentIteration rises after
  /// each cascade that detonated something.
  /// </summary>
  bool detonateEverything(int start_iteration) {
    bool some_detonated = false;
    if (start_iteration == 1 && currentIteration != 1) {
      Debug.LogError("prepareDetonation not called");
      currentIteration = 1;
    }
    while (detonateAndFallDown(currentIteration == 1)) {
      some_detonated = true;
      currentIteration += 1;
    }
    return some_detonated;
  }

  void notifyDetonationStart(bool user_initiated) {
    foreach (var callback in algorithm.callbacksDetonationStart) {
      callback(user_initiated);
    }
  }

  bool notifyDetonationStep(int iteration) {
    bool detonated = false;
    foreach (var callback in algorithm.callbacksDetonationStep) {
      bool currentDetonated = callback(iteration);
      detonated = detonated || currentDetonated;
    }
    return detonated;
  }

  bool notifyDetonationFinished(bool has_something_detonated) {
    bool createdNewPoints = false;
    foreach (var callback in algorithm.callbacksDetonationFinish) {
      bool currentCreated = callback(has_something_detonated);
      createdNewPoints = createdNewPoints || currentCreated;
    }
    return createdNewPoints;
  }

  /// <summary>
  /// A nonzero startFromIteration resumes at that iteration. Zero means start at 1 and leave
  /// currentIteration alone; if it is not already 1, detonateEverything logs an error and resets
  /// it.
  /// </summary>
  public bool startDetonation(
    bool allowNotMatchingMoves = false, 
    bool noMoveSubtracting = false, 
    bool noAnimationAutoStart = false, 
    PointPtr swipeFrom = null, 
    PointPtr swipeTo = null, 
    bool userInitiated = false,
    bool forceSubtractMove = false,
    int startFromIteration = 0
  ) {

    if (startFromIteration == 0) {
      startFromIteration = 1;
    }else{
      currentIteration = startFromIteration;
    }
    notifyDetonationStart(userInitiated);
    bool successfulDetonation = detonateEverything(startFromIteration);

    // A swipe that produced no detonation is reversed, unless non-matching moves are allowed.
    if (!successfulDetonation && swipeFrom != null && swipeTo != null && !allowNotMatchingMoves) {
      core.swipe.swipeBack((Point)swipeFrom, (Point)swipeTo);
    }

    // When a finish callback reports new fruits, cascades run again until nothing detonates.
    bool haveNewFruits = notifyDetonationFinished(successfulDetonation);
    if (haveNewFruits) {
      while (detonateAndFallDown(false)){};
    }

    core.findMoves.findPossibleMoves();
    
    if (userInitiated) {
      core.gameRunner.onUserAction();
    }

    if (!noAnimationAutoStart) {
      algorithm.startAnimation();
    }

    // A move is used when something detonated or a move is forced, unless move subtraction is
    // disabled.
    if (successfulDetonation || forceSubtractMove) {
      if (!noMoveSubtracting) {
        core.gameRunner.useMove();
      }
    }

    return true;
  }

  /// <summary>
  /// Checks without detonating: each processor is called with false, and the first one that accepts
  /// the swap gives true.
  /// </summary>
  public bool isMatchingCombo(Point a, Point b) {
    Cell ca = core.algorithm.table.getCell(a);
    Cell cb = core.algorithm.table.getCell(b);

    if (!(Cell.canSwipeCell(ca) && Cell.canSwipeCell(cb))) {
      return false;
    }

    SwipeInfo info = new SwipeInfo();
    info.swipe = a;
    info.to = b;
    info.swipeCell = ca;
    info.toCell = cb;
   
    foreach (SwipeComboProcessor p in algorithm.swipeComboProcessors) {
      if (p(info, false)) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Runs the processors on the last swipe with true; the first one that reports a combo stops the
  /// loop.
  /// </summary>
  bool detonateSwipeCombo() {
    bool detonated = false;
    SwipeInfo info = core.swipe.getLastSwipeInfo();
    if (info != null) {
      foreach (SwipeComboProcessor p in algorithm.swipeComboProcessors) {
        if (p(info, true)) {
          detonated = true;
          break;
        }
      }
    }
    return detonated;
  }

  bool findAndDetonateFigures(bool from_swipe) {
    var list = core.findFigures.findFigures();

    int pause_before_start = 0;
    if (from_swipe) {
      pause_before_start = DetonationStartDelay_Swipe;  
    }else{
      pause_before_start = DetonationStartDelay_Other;  
    }
    core.calculateDetonation.detonateMultipleFiguresAndAnimate(list, 0, pause_before_start);
    return list.Count > 0;
  }

  /// <summary>
  /// The last swipe info is cleared after every detonate, so a recorded swipe can trigger a combo
  /// only once.
  /// </summary>
  bool detonate(bool from_swipe) {
    bool detonated = detonateSwipeCombo();
    bool detonatedFigures = findAndDetonateFigures(from_swipe);
    detonated = detonated || detonatedFigures;

    core.swipe.clearLastSwipeInfo();

    return detonated;
  }
}
