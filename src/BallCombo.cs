/*
 * Describes one scored combo as a sequence of per-bounce sides for a left and a right ball, and
 * detects it as bounces arrive. RegisterBall records each ball's side and move. CheckCombo
 * compares them against the pattern and then clears the sides. It moves four progress counters at
 * once: as written, with the balls swapped, with the sides negated (mirrored), and with both
 * changes. A counter that reaches Length passes only if each ball's last move fits its allowed
 * exit swipes. BuildComboSwipes turns the side sequence into swipe vectors of the form
 * Ball.SetAutoSwipes reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallCombo
{
	public string identifier = string.Empty;
	/// <summary>
	/// Step i is the pair (_leftBall[i], _rightBall[i]); AddCombo grows both lists together.
	/// </summary>
	private List<int> _leftBall	= new List<int>();
	private List<int> _rightBall = new List<int>();
	
	/// <summary>
	/// Allowed moves for each ball on the final bounce; an empty list accepts any move.
	/// </summary>
	private List<Vector2I> _leftBallExitSwipes = new List<Vector2I>();
	private List<Vector2I> _rightBallExitSwipes = new List<Vector2I>();
	
	private string _name = "unnamed combo";
	
	public bool allowMultipleInRow;
	
	public bool singleBall;
	/// <summary>
	/// Enables the swapped, mirrored and mirrored-swapped matches in CheckCombo.
	/// </summary>
	public bool allowSwappedAndMirrored = true;
	
	private string _wrapName;
	
	public BallCombo(string __name, string __identifier, int __score)
	{
		_name = __name;
		_score = __score;
		
		identifier = __identifier;
	}
	
	public string wrapName
	{
		get { return _wrapName; }
		set { _wrapName = value; }
	}
	
	private int _score;
	public int score
	{
		get { return _score; }
	}
	
	public string name
	{
		get { return _name; }
	}
	
	#region Complete status
	/// <summary>
	/// Steps matched so far for each form of the pattern.
	/// </summary>
	private int _current;
	private int _currentSwapped;
	private int _currentMirrored;
	private int _currentMirroredSwapped;
	
	/// <summary>
	/// Sides registered since the last CheckCombo; 0 when a ball was not registered.
	/// </summary>
	private int _currentLeftBall;
	private int _currentRightBall;
	
	/// <summary>
	/// Move of each ball's latest registered bounce, compared with the exit swipes.
	/// </summary>
	private Vector2I _currentLeftExitSwipe;
	private Vector2I _currentRightExitSwipe;
	#endregion
	
	
	
	public System.Action<BallCombo> completeHandler;
	public void AddCombo(int __leftBallSide, int __rightBallSide)
	{
		_leftBall.Add(__leftBallSide);
		_rightBall.Add(__rightBallSide);
	}
	
	/// <summary>
	/// Needs at least one step. If the first step has a left side of 0, or a right side of 0 in a
	/// two-ball combo, a start step (-1, 1) is put in front so each ball has a side to move from;
	/// the return value says whether that happened.
	/// </summary>
	public bool BuildComboSwipes(out Vector2[] __leftBall, out Vector2[] __rightBall)
	{
		List<int> leftSides = new List<int>(_leftBall);
		List<int> rightSides = new List<int>(_rightBall);
		
		bool addedFirst = false;
		
		if(leftSides[0] == 0 || (!singleBall && rightSides[0] == 0))
		{
			leftSides.Insert(0, -1);
			rightSides.Insert(0, 1);
			addedFirst = true;
		}
		
		__leftBall = BuildSingleBallSwipes(leftSides);
		__rightBall = BuildSingleBallSwipes(rightSides);
		
		return addedFirst;
	}
	
	/// <summary>
	/// Walks consecutive sides and adds one swipe per landing on a nonzero side: x is 0 for the
	/// same side, otherwise the direction of the new side. A 0 in between marks the move as high (y
	/// = 1) and adds nothing. Example: [-1, 0, 1, 1, -1] gives (1,1), (0,0), (-1,0). A trailing 0
	/// adds its pending high swipe.
	/// </summary>
	public Vector2[] BuildSingleBallSwipes(List<int> __bounces)
	{
		List<Vector2> _swipes = new List<Vector2>();
		
		int firstSide = __bounces[0];
		int prevSide = firstSide;
		Vector2 currentSwipe = Vector2.zero;
		int lastSide = firstSide;
		for(int i = 1; i < __bounces.Count; i++)
		{
			lastSide = __bounces[i];
			
			if(lastSide == 0)
			{
				currentSwipe.y = 1.0f;
			}
			else if(lastSide * prevSide > 0)	
			{
				currentSwipe.x = 0;
				_swipes.Add(currentSwipe);
				currentSwipe = Vector2.zero;
				prevSide = lastSide;
			}
			else
			{
				currentSwipe.x = lastSide < 0 ? -1.0f : 1.0f;
				_swipes.Add(currentSwipe);
				currentSwipe = Vector2.zero;
				prevSide = lastSide;
			}
		}
		
		if(lastSide == 0)
			_swipes.Add(currentSwipe);
		
		return _swipes.ToArray();
	}
	
	#region Combo checking
	/// <summary>
	/// Restarts all four matches; the exit swipes of the last round are kept.
	/// </summary>
	public void Reset()
	{
		_current = 0;
		_currentSwapped = 0;
		_currentMirrored = 0;
		_currentMirroredSwapped = 0;
		_currentLeftBall = 0;
		_currentRightBall = 0;
	}
	
	/// <summary>
	/// __ball &lt;= 0 is the left ball, anything else the right one.
	/// </summary>
	public void RegisterBall(int __ball, int __side, Vector2I __swipe)
	{
		if(__ball <= 0)
		{
			_currentLeftBall = __side;
			_currentLeftExitSwipe = __swipe;
		}
		else
		{
			_currentRightBall = __side;
			_currentRightExitSwipe = __swipe;
		}
	}
	
	/// <summary>
	/// On a step that does not match, a counter restarts at 1 if the step equals the first one,
	/// else at 0. For pattern [(-1,1),(1,-1)], registering (-1,1) then (1,-1) completes the regular
	/// match. Registering (1,-1) then (-1,1) completes the swapped match, and here the mirrored one
	/// too.
	/// </summary>
	public bool CheckCombo()
	{
		if(_current < _leftBall.Count)
		{
			if(_currentLeftBall == _leftBall[_current] &&
				_currentRightBall == _rightBall[_current])
			{
				_current++;
			}
			else if(_currentLeftBall == _leftBall[0] && 
					_currentRightBall == _rightBall[0])
			{
				_current = 1;
			}
			else
			{	
				_current = 0;
			}
		}
		
		if(allowSwappedAndMirrored)
		{
			if(_currentSwapped < _leftBall.Count)
			{
				if(_currentRightBall == _leftBall[_currentSwapped] &&
					_currentLeftBall == _rightBall[_currentSwapped])
				{
					_currentSwapped++;
				}
				else if(_currentRightBall == _leftBall[0] && 
						_currentLeftBall == _rightBall[0])
				{
					_currentSwapped = 1;
				}
				else
				{	
					_currentSwapped = 0;
				}
			}
		
			if(_currentMirrored < _leftBall.Count)
			{
				if(_currentLeftBall == -_leftBall[_currentMirrored] &&
					_currentRightBall == -_rightBall[_currentMirrored])
				{
					_currentMirrored++;
				}
				else if(_currentLeftBall == -_leftBall[0] && 
						_currentRightBall == -_rightBall[0])
				{
					_currentMirrored = 1;
				}
				else
				{	
					_currentMirrored = 0;
				}
			}
		
			if(_currentMirroredSwapped < _leftBall.Count)
			{
				if(_currentRightBall == -_leftBall[_currentMirroredSwapped] &&
					_currentLeftBall == -_rightBall[_currentMirroredSwapped])
				{
					_currentMirroredSwapped++;
				}
				else if(_currentRightBall == -_leftBall[0] && 
						_currentLeftBall == -_rightBall[0])
				{
					_currentMirroredSwapped = 1;
				}
				else
				{	
					_currentMirroredSwapped = 0;
				}
			}
		}
		
		
		// Cleared so a ball that is not registered before the next check counts as side 0.
		_currentLeftBall = 0;
		_currentRightBall = 0;
		
		
		// A full counter returns true only if the exit swipes agree; otherwise that counter drops
		// to 0 and the next form is tried.
		if(_current >= _leftBall.Count ||
			_currentSwapped >= _leftBall.Count ||
			_currentMirrored >= _leftBall.Count ||
			_currentMirroredSwapped >= _leftBall.Count)
		{
			bool leftExit = false, 
				rightExit = false,
				leftSwappedExit = false, 
				rightSwappedExit = false,
				leftMirroredExit = false, 
				rightMirroredExit = false,
				leftMirroredSwappedExit = false, 
				rightMirroredSwappedExit = false;
			
			if(_current >= _leftBall.Count) 
			{
				leftExit = CheckExitSwipes(_currentLeftExitSwipe, _leftBallExitSwipes);
				rightExit = CheckExitSwipes(_currentRightExitSwipe, _rightBallExitSwipes);
				
				if(leftExit && rightExit)
				{
					Debug.LogWarning("REGULAR: " + name + " Time: " + Time.time);
					Reset();
					return true;
				}
				else 
				{
					_current = 0;
				}
			}
			
			if(allowSwappedAndMirrored)
			{
				if(_currentSwapped >= _leftBall.Count) 
				{
					leftSwappedExit = CheckExitSwipes(_currentLeftExitSwipe, _rightBallExitSwipes);
					rightSwappedExit = CheckExitSwipes(_currentRightExitSwipe, _leftBallExitSwipes);
					
					if(leftSwappedExit && rightSwappedExit)
					{
						Debug.LogWarning("SWAPPED: " + name + " Time: " + Time.time);
						Reset();
						return true;
					}
					else 
					{
						_currentSwapped = 0;
					}
				}
				
				if(_currentMirrored >= _leftBall.Count) 
				{
					// Mirroring flips the horizontal part of the moves before comparing.
					Vector2I mirroredLeftExit = _currentLeftExitSwipe; 
					mirroredLeftExit.x = -mirroredLeftExit.x;
					Vector2I mirroredRightExit = _currentRightExitSwipe; 
					mirroredRightExit.x = -mirroredRightExit.x;
					
					leftMirroredExit = CheckExitSwipes(mirroredLeftExit, _leftBallExitSwipes);
					rightMirroredExit = CheckExitSwipes(mirroredRightExit, _rightBallExitSwipes);
					
					if(leftMirroredExit && rightMirroredExit)
					{
						Debug.LogWarning("MIRRORED: " + name + " Time: " + Time.time);
						Reset();
						return true;
					}
					else 
					{
						_currentMirrored = 0;
					}
				}
				
				if(_currentMirroredSwapped >= _leftBall.Count) 
				{
					Vector2I mirroredLeftExit = _currentLeftExitSwipe; 
					mirroredLeftExit.x = -mirroredLeftExit.x;
					Vector2I mirroredRightExit = _currentRightExitSwipe; 
					mirroredRightExit.x = -mirroredRightExit.x;
					
					leftMirroredSwappedExit = CheckExitSwipes(mirroredLeftExit, _rightBallExitSwipes);
					rightMirroredSwappedExit = CheckExitSwipes(mirroredRightExit, _leftBallExitSwipes);
					
					if(leftMirroredSwappedExit && rightMirroredSwappedExit)
					{
						Debug.LogWarning("MIRRORED AND SWAPPED: " + name + " Time: " + Time.time);
						Reset();
						return true;
					}
					else 
					{
						_currentMirroredSwapped = 0;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// True if the list is empty, or if some entry has the same x and either the same y or a
	/// negative y, which accepts any height.
	/// </summary>
	private bool CheckExitSwipes(Vector2I __currentSwipe, List<Vector2I> __exitSwipes)
	{
		bool anyValid = __exitSwipes.Count == 0;
		
		for(int i = 0; i < __exitSwipes.Count; i++)
		{
			Vector2I validSwipe = __exitSwipes[i];
			
			bool validHorizontal = false;
			bool validVertical = false;
			
			if(validSwipe.x == __currentSwipe.x)
			{
				validHorizontal = true;
			}
			
			if(validSwipe.y < 0 || validSwipe.y == __currentSwipe.y)
			{
				validVertical = true;
			}
			
			if(validHorizontal && validVertical)
			{
				anyValid = true;
				break;
			}
		}
		
		return anyValid;
	}
	
	#endregion
	
	public int Length { get { return _leftBall.Count; } }
	
	public void AddExitSwipe(int __ball, Vector2I __swipe)
	{
		if(__ball <= 0)
		{
			_leftBallExitSwipes.Add(__swipe);
		}
		else
		{
			_rightBallExitSwipes.Add(__swipe);
		}
	}
}
