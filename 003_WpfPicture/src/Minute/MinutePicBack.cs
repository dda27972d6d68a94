/*
 * Draws the static background of an intraday price chart as a WPF control: the outer frame, the
 * title, a draggable divider between the price pane and the volume pane, time-axis labels, and the
 * horizontal price and volume scales. OnRender drives each pass in a fixed order. DrawTickBackGrid
 * places the divider and stores the two pane heights in the shared MinuteLineValue. The vertical
 * grid for one day or several days comes next, then the price and volume grids, which read those
 * heights and write the axis ranges back. The mouse helpers let callers hit-test the window
 * buttons and drag the divider, calling SelectPicGapLine and then SetPicGapLine. TimeIsStop
 * classifies a time against the configured break lists.
 */
using WpfPicture.CommonFunction;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows;
using System.Linq;

namespace WpfPicture
{
	namespace Minute
	{

		//******股票分时图背景类******
		public class MinutePicBack : UserControl
		{
			/// <summary>
			/// Shared settings and data object. Every draw step reads sizes, colours and data from
			/// it and writes computed layout values back (picWidth, pane heights, price and volume
			/// ranges). With the default constructor it stays unset, so OnRender throws inside its
			/// try block and only logs.
			/// </summary>
			private MinuteLineValue self_Value;                  //记录传入进行数据,不在构造函数内更改其的值
			/// <summary>
			/// Both geometries are cleared and reopened on each DrawTodayPicBackGrid call, so they
			/// only hold the current pass's figures; _perGeometry receives the dashed vertical time
			/// lines.
			/// </summary>
			private StreamGeometry _cueGeometry = new StreamGeometry();
			private StreamGeometry _perGeometry = new StreamGeometry();

			/// <summary>
			/// A non-empty stopBeginTimeStr marks that the current time tick spans a break. It is
			/// reset at the start of each tick and again after its label is drawn, while
			/// stopEndTimeStr keeps its last value until overwritten.
			/// </summary>
			private string stopBeginTimeStr = "";
			private string stopEndTimeStr = "";

			//默认构造函数
			public MinutePicBack( )
            {
				// A non-null background makes WPF hit-test the whole control area, so mouse events
				// arrive over empty parts of the chart.
				this.Background = Brushes.Transparent;
            }

			//带参数构造函数
			public MinutePicBack( MinuteLineValue in_Value )
			{
				this.Background = Brushes.Transparent;
				// A fresh LineObject is installed so that DrawTickBackGrid positions the divider
				// itself on the first render, before b_draw is set.
				self_Value = in_Value;

				//初始化
				self_Value.lineObject = new LineObject();

				// Snapping keeps the 1-pixel grid lines crisp instead of blurred across two device
				// pixels.
				this.SnapsToDevicePixels = true;
			}

			//初次加载背景界面调用的函数
			protected override void OnRender( DrawingContext dc )
			{
				// Every draw step catches and logs its own exceptions, so a failure leaves a
				// partially drawn background instead of breaking layout.
				try
				{
					base.OnRender( dc );

					//先画关闭窗口
					ZdFunction.DrawWindowsColseItem( this, dc, self_Value.formButton, self_Value.backGridColor, self_Value.minutePicWidth, 10 );

					//临时分时表
					if( self_Value.beginDraw && this.ActualHeight > 0 && self_Value.minutePicWidth > 0 && self_Value.dataCountOneDay > 0 )
					{
						//画刻度背景网格
						DrawTickBackGrid( dc );

						//判断是画当天分时图还是几天分时图
						if( self_Value.drawDataDay == 1 )
						{
							//画当张分时图背景网格
							DrawTodayPicBackGrid( dc );
						}
						else
						{
							//其他天数的网格
							DrawOtherDayPicBackGrid( dc );
						}

						//文字需要重新绘制
						DrawHPriceGird( dc );
						// Both scale grids must run after DrawTickBackGrid, because they read the
						// minuteHeight and tradeVolHeight it set earlier in this same pass.
						DrawHVolGrid( dc );
					}
				}
				catch( Exception e )
				{
					// Errors are logged at level 5 with a "class|method|" prefix, the same format
					// every method here uses.
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|OnRender|" + e.ToString() );
				}
			}

			//画外框、分隔线和标题
			private void DrawTickBackGrid( DrawingContext dc )
			{
				// Draws the frame, title bands and divider, then derives the pane heights. For
				// example, with ActualHeight 600, picTopHeight 20, timeHeight 20, perPicHeight 16
				// and the divider at y=400: Height1 = 400-20-16 = 364 and Height2 = 600-400-20-16
				// = 164.
				try
				{
					if( this.ActualHeight == 0 )
						return;

					// An infinite divider Y means it was never placed, so it starts at two thirds
					// of the height (400 for a 600-pixel control).
					if( Double.IsInfinity( self_Value.lineObject.GetYValue() ) )
					{
						self_Value.lineObject.SetYValue( this.ActualHeight * 2 / 3 );
					}

					Pen p = new Pen();
					Brush b = new SolidColorBrush( self_Value.backGridColor );
					p.Brush = b;
					p.Thickness = 1;
					dc.DrawLine( p, new Point( 0, 0 ), new Point( 0, self_Value.minutePicWidth ) );

					// A placeholder title is substituted when the name is empty, so the check
					// before drawing the title always passes afterwards.
					if( self_Value.heYueName == null || self_Value.heYueName == "" )
					{
						self_Value.heYueName = "合约名称";
					}

					//决定绘制点数
					String temp = "";
					// In multi-day mode, a suffix showing the day count is appended to the title.
					if( self_Value.drawDataDay > 1 )
					{
						temp = " 最近 " + self_Value.drawDataDay.ToString() + " 天";
					}

					//顶层标志
					if( self_Value.heYueName != "" )
					{
						FontFamily fonttt = new System.Windows.Media.FontFamily( self_Value.picTopTxtFontName );
						Pen p4 = new Pen();
						p4.Thickness = 1;
						SolidColorBrush topBrush = new SolidColorBrush( self_Value.picTopTxtFontColor );
						p4.Brush = topBrush;
						FormattedText ftt = new FormattedText( self_Value.heYueName + temp,
							System.Globalization.CultureInfo.InvariantCulture,
							FlowDirection.LeftToRight,
							new Typeface( fonttt.ToString() ),
							self_Value.picTopTxtSize,
							topBrush );
						dc.DrawText( ftt, new Point( 2, 1 ) );
					}

					// This line closes the title band at picTopHeight.
					dc.DrawLine( p, new Point( 0, self_Value.picTopHeight ), new Point( self_Value.minutePicWidth, self_Value.picTopHeight ) );

					// These three lines are the left, bottom and right edges of the outer frame.
					dc.DrawLine( p, new Point( 0, 0 ), new Point( 0, this.ActualHeight ) );
					dc.DrawLine( p, new Point( 0, this.ActualHeight ), new Point( self_Value.minutePicWidth, this.ActualHeight ) );
					dc.DrawLine( p, new Point( self_Value.minutePicWidth, this.ActualHeight ), new Point( self_Value.minutePicWidth, 0 ) );

					// The top edge of the time-label band at the bottom.
					dc.DrawLine( p, new Point( 0, this.ActualHeight - self_Value.timeHeight ), new Point( self_Value.minutePicWidth, this.ActualHeight - self_Value.timeHeight ) );

					//左右边界
					dc.DrawLine( p, new Point( self_Value.picLeftWidth, self_Value.picTopHeight ), new Point( self_Value.picLeftWidth, this.ActualHeight - self_Value.timeHeight ) );
					// The right boundary of the plot area; the price-percentage labels sit to its
					// right.
					dc.DrawLine( p, new Point( ( self_Value.minutePicWidth - self_Value.picRightWidth ), self_Value.picTopHeight ), new Point( ( self_Value.minutePicWidth - self_Value.picRightWidth ), this.ActualHeight - self_Value.timeHeight ) );

					//画分隔线
					if( !self_Value.lineObject.b_draw )
					{
						// The first placement spans the full width at two-thirds height. Setting
						// b_draw keeps later renders from resetting a divider the user has
						// dragged.
						self_Value.lineObject.First = new Point( 0, this.ActualHeight * 2 / 3 );
						self_Value.lineObject.Second = new Point( self_Value.minutePicWidth, this.ActualHeight * 2 / 3 );
						self_Value.lineObject.b_draw = true;
					}

					Pen p1 = new Pen();
					Brush b1 = new SolidColorBrush( self_Value.gapLineColor );
					p1.Brush = b1;
					// The divider is drawn by LineObject itself, using the gapLineColor pen.
					self_Value.lineObject.DrawPaint( dc, p1 );

					// Height1 is the price pane below its title strip, and Height2 is the volume
					// pane above the time band and below its own title strip.
					double Height1 = self_Value.lineObject.GetYValue() - self_Value.picTopHeight - self_Value.perPicHeight;
					double Height2 = ( this.ActualHeight - self_Value.lineObject.GetYValue() ) - self_Value.timeHeight - self_Value.perPicHeight;

					// If the divider was dragged so far that either pane would have negative
					// height, it snaps back to two-thirds height and both heights are recomputed.
					if( Height2 < 0 || Height1 < 0 )
					{
						self_Value.lineObject.First = new Point( 0, this.ActualHeight * 2 / 3 );
						self_Value.lineObject.Second = new Point( self_Value.minutePicWidth, this.ActualHeight * 2 / 3 );
						self_Value.lineObject.b_draw = true;

						Height1 = self_Value.lineObject.GetYValue() - self_Value.picTopHeight - self_Value.perPicHeight;
						Height2 = ( this.ActualHeight - self_Value.lineObject.GetYValue() ) - self_Value.timeHeight - self_Value.perPicHeight;
					}

					// Only positive heights are stored; a zero result keeps the previous value on
					// self_Value.
					if( Height1 > 0 )
					{
						self_Value.minuteHeight = Height1;
					}

					if( Height2 > 0 )
					{
						self_Value.tradeVolHeight = Height2;
					}

					//分时标题
					double x1 = self_Value.picLeftWidth + 2;
					double y1 = self_Value.picTopHeight + 2;
					FontFamily font1 = new System.Windows.Media.FontFamily( self_Value.perPicTopFontName );
					Brush b2 = new SolidColorBrush( self_Value.minuteLineColor );
					FormattedText ft1 = new FormattedText( "分时走势",
						System.Globalization.CultureInfo.InvariantCulture,
						FlowDirection.LeftToRight,
						new Typeface( font1.ToString() ),
						self_Value.picTopTxtSize,
						b2 );
					dc.DrawText( ft1, new Point( x1, y1 ) );

					// The average-line title is placed right after the first title, with a 4 px
					// gap measured from that title's rendered width.
					x1 = x1 + ft1.Width + 4;
					Brush b3 = new SolidColorBrush( self_Value.perLineColor );
					ft1 = new FormattedText( "均线",
						System.Globalization.CultureInfo.InvariantCulture,
						FlowDirection.LeftToRight,
						new Typeface( font1.ToString() ),
						self_Value.picTopTxtSize,
						b3 );
					dc.DrawText( ft1, new Point( x1, y1 ) );

					//成交量标题
					y1 = self_Value.lineObject.GetYValue() + 2;
					x1 = self_Value.picLeftWidth + 2;
					Brush b4 = new SolidColorBrush( self_Value.volLineColor );
					ft1 = new FormattedText( "成交量",
						System.Globalization.CultureInfo.InvariantCulture,
						FlowDirection.LeftToRight,
						new Typeface( font1.ToString() ),
						self_Value.picTopTxtSize,
						b4 );
					dc.DrawText( ft1, new Point( x1, y1 ) );

				}
				catch( Exception e )
				{
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|DrawTickBackGrid|" + e.ToString() );
				}
			}

			/// <summary>
			/// 画当天
			/// </summary>
			/// <param name="dc"></param>
			private void DrawTodayPicBackGrid( DrawingContext dc )
			{
				// Draws one vertical time line every timeMinutes minute-columns, with an HH:MM
				// label under each. Columns are equal: a plot 800 wide with left/right margins of
				// 60 and dataCountOneDay 270 gives picWidth = 680/270 ≈ 2.52 px per minute.
				try
				{
					//计算实体宽度（每一根宽度）
					self_Value.picWidth = (self_Value.minutePicWidth - self_Value.picLeftWidth - self_Value.picRightWidth)
						/ self_Value.dataCountOneDay;

					//时间边界
					int day = self_Value.marketBeginTime.Hour;

					Pen p = new Pen();
					Pen p3 = new Pen();
					Brush b = new SolidColorBrush( self_Value.backGridColor );
					p.Brush = b;
					p3.Brush = b;

					// Time lines use a dashed pen at half thickness; p is the solid pen for
					// _cueGeometry.
					p3.DashStyle = System.Windows.Media.DashStyles.Dash;
					p3.Thickness = 0.5;

					FontFamily font = new System.Windows.Media.FontFamily( self_Value.timeTxtFontName );
					Brush b1 = new SolidColorBrush( self_Value.timeTxtFontColor );

					double tempXvalue = 0;

					// The y1..y2 range spans the price pane below its title strip, and y21..y3
					// spans the volume pane below its title strip, so the lines never cross the
					// titles.
					double y1 = self_Value.picTopHeight + self_Value.perPicHeight;
					double y2 = self_Value.lineObject.GetYValue();
					double y21 = self_Value.lineObject.GetYValue() + self_Value.perPicHeight;
					double y3 = this.ActualHeight - self_Value.timeHeight;

					double yy = y3 + 4;
					//竖直线
					double x = self_Value.picLeftWidth;
					int i = 0;
					_cueGeometry.Clear();
					_perGeometry.Clear();

					using( StreamGeometryContext sgc = _cueGeometry.Open() )
					{
						using( StreamGeometryContext sgc1 = _perGeometry.Open() )
						{

							//交易所开始时间
							DateTime marketBT = DateTime.Parse( self_Value.marketBeginTime.Year.ToString() + "-" + self_Value.marketBeginTime.Month.ToString()
								+ "-" + self_Value.marketBeginTime.Day.ToString() + " " + self_Value.marketBeginTime.Hour.ToString() + ":" + self_Value.marketBeginTime.Minute.ToString() + ":00" );

							int canDraw = 0;

							// count1 is the ceiling of dataCountOneDay / timeMinutes. For example,
							// 270/30 gives 9 ticks, while 275/30 gives 9 with remainder 5, so 10.
							int count1 = self_Value.dataCountOneDay / self_Value.timeMinutes;

							if( self_Value.dataCountOneDay % self_Value.timeMinutes != 0 )
							{

								count1 += 1;
							}

							DateTime beginDraTime = marketBT.AddMinutes( 0 );

							for( int j = 0; j < count1; j++ )
							{
								stopBeginTimeStr = "";
								//开始处理点
								DateTime tradeT1 = beginDraTime.AddMinutes( 0 );
								// Each tick covers the window [tradeT1, tradeT1 + timeMinutes].
								DateTime tradeT2 = tradeT1.AddMinutes( self_Value.timeMinutes );

								//判断是否包含休盘时间
								int count = 0;
								// Both times are passed by ref so they can come back adjusted. A
								// true result triggers the break handling below, and count is used
								// as the number of minute-columns to advance x.
								bool canReserve = self_Value.TimeIsStop( ref tradeT1, ref tradeT2, out count );

								//需要重置当前点的时间,去除休息时间
								beginDraTime = tradeT2.AddMinutes( 0 );

								String str = "";
								//整点类型 i *self_Value.timeMinutes是间隔点

								int hour = tradeT1.Hour;
								int minut = tradeT1.Minute;

								string tempH = "";
								string tempM = "";
								// Hour 24 is shown as "00" and single digits are zero-padded; 9:05
								// becomes "09:05".
								if( hour == 24 )
								{
									tempH = "00";
								}
								else if( hour < 10 )
								{
									tempH = "0" + hour.ToString();
								}
								else
								{
									tempH = hour.ToString();
								}

								if( minut < 10 )
								{
									tempM = "0" + minut.ToString();
								}
								else
								{
									tempM = minut.ToString();
								}

								str = tempH + ":" + tempM;

								// When a window holds a break, its label becomes "start/end", x
								// advances by a full timeMinutes, and the next window begins one
								// more timeMinutes after tradeT2.
								if( canReserve )
								{
									// This is always true at this point, because the string is
									// cleared at the top of each tick.
									if( stopBeginTimeStr == "" )
									{
										stopBeginTimeStr = str;

										hour = tradeT2.Hour;
										minut = tradeT2.Minute;

										tempH = "";
										tempM = "";
										if( hour == 24 )
										{
											tempH = "00";

										}
										else if( hour < 10 )
										{
											tempH = "0" + hour.ToString();

										}
										else
										{
											tempH = hour.ToString();

										}

										if( minut < 10 )
										{
											tempM = "0" + minut.ToString();

										}
										else
										{
											tempM = minut.ToString();

										}

										stopEndTimeStr = tempH + ":" + tempM;
									}
									beginDraTime = tradeT2.AddMinutes( self_Value.timeMinutes );
									count = self_Value.timeMinutes;
								}

								// x moves right by the window's column count. For example, 30
								// columns × 2.52 px = 75.6 px.
								x = x + (count) * self_Value.picWidth;

								if( stopBeginTimeStr != "" )
								{
									str = stopBeginTimeStr + "/" + stopEndTimeStr;
								}

								double diff = 0;
								// Lines at or beyond the right plot boundary are skipped, since
								// the frame already draws that edge.
								if( x < (self_Value.minutePicWidth - self_Value.picRightWidth) )
								{
									// Each tick gets two segments, one per pane, which leaves the
									// gap over the volume title strip.
									sgc1.BeginFigure( new Point( x, y1 ), true, false );
									sgc1.LineTo( new Point( x, y2 ), true, true );

									sgc1.BeginFigure( new Point( x, y21 ), true, false );
									sgc1.LineTo( new Point( x, y3 ), true, true );
								}

								// The label is positioned at the window's starting line (x minus
								// the advance), shifted 15 px left to roughly centre "HH:MM". For
								// example, 135.6 - 75.6 - 15 = 45.
								diff = x - count * self_Value.picWidth - 15;

								if( stopBeginTimeStr != "" )
								{
									// A "start/end" label is about twice as wide, so it moves 23
									// px further left.
									diff -= 23;
									stopBeginTimeStr = "";
								}

								//画时间文字
								FormattedText ft = new FormattedText( str,
								  System.Globalization.CultureInfo.InvariantCulture,
								  FlowDirection.LeftToRight,
								  new Typeface( font.ToString() ),
								  self_Value.timeTxtFontSize,
								  b1 );

								tempXvalue = diff;
								dc.DrawText( ft, new Point( diff, yy ) );

								canDraw += 1;

								//画当天最后一根线竖向时间
								if( j == (count1 - 1) )
								{
									// On the last tick, the market close time is also labelled at
									// the right plot boundary.
									str = "";
									hour = self_Value.marketEndTime.Hour;
									minut = self_Value.marketEndTime.Minute;
									tempH = "";
									tempM = "";
									if( hour == 24 )
									{
										tempH = "00";

									}
									else if( hour < 10 )
									{
										tempH = "0" + hour.ToString();

									}
									else
									{
										tempH = hour.ToString();

									}

									if( minut < 10 )
									{
										tempM = "0" + minut.ToString();

									}
									else
									{
										tempM = minut.ToString();

									}

									str = tempH + ":" + tempM;
									diff = self_Value.minutePicWidth - self_Value.picRightWidth - 15;

									//画时间文字
									ft = new FormattedText( str,
									  System.Globalization.CultureInfo.InvariantCulture,
									  FlowDirection.LeftToRight,
									  new Typeface( font.ToString() ),
									  self_Value.timeTxtFontSize,
									  b1 );
									tempXvalue = diff;

									dc.DrawText( ft, new Point( diff, yy ) );
								}
								i++;
							}
						}
					}

					// The geometries are drawn only after both using blocks close their contexts,
					// because StreamGeometry content is finalized on close.
					dc.DrawGeometry( null, p, _cueGeometry );
					dc.DrawGeometry( null, p3, _perGeometry );

				}
				catch( Exception e )
				{
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|DrawTodayPicBackGrid|" + e.ToString() );
				}
			}

			//绘制过去的几天的几天
			private void DrawOtherDayPicBackGrid( DrawingContext dc )
			{
				// Splits the plot into drawDataDay equal day-columns, with picWidth scaled to all
				// days: 680/(270*5) ≈ 0.504. Shading, separators and date labels follow.
				try
				{
					//计算实体宽度（每一根宽度）
					self_Value.picWidth = (self_Value.minutePicWidth - self_Value.picLeftWidth - self_Value.picRightWidth) / (self_Value.dataCountOneDay * self_Value.drawDataDay);

					//获取天数标志
					List<string> allTimeList = getAllDataTime();

					FontFamily font = new System.Windows.Media.FontFamily( self_Value.timeTxtFontName );
					Brush b1 = new SolidColorBrush( self_Value.timeTxtFontColor );

					//需要划分虚线的分天的间隔
					double drawGapLong = (self_Value.minutePicWidth - self_Value.picLeftWidth - self_Value.picRightWidth) / self_Value.drawDataDay;

					//画填充区域
					Brush b = new SolidColorBrush( self_Value.otherdayFilleColor );
					Pen p2 = new Pen();
					p2.Brush = b;

					//可用区域填充
					Rect r = new Rect( self_Value.picLeftWidth, self_Value.picTopHeight + self_Value.perPicHeight, self_Value.minutePicWidth - self_Value.picLeftWidth - self_Value.picRightWidth - drawGapLong, self_Value.minuteHeight );
					dc.DrawRectangle( b, p2, r );

					//可用区域填充
					Rect r2 = new Rect( self_Value.picLeftWidth, self_Value.lineObject.GetYValue() + self_Value.perPicHeight, self_Value.minutePicWidth - self_Value.picLeftWidth - self_Value.picRightWidth - drawGapLong, self_Value.tradeVolHeight );
					dc.DrawRectangle( b, p2, r2 );

					//分割区域
					Pen p3 = new Pen();
					Brush b2 = new SolidColorBrush( self_Value.otherdayGapColor );
					p3.Brush = b2;

					double y1 = self_Value.picTopHeight + self_Value.perPicHeight;
					double y2 = self_Value.lineObject.GetYValue();
					double x = self_Value.picLeftWidth;
					double y22 = y2 + self_Value.perPicHeight;
					double y3 = this.ActualHeight - self_Value.timeHeight;

					//画竖向网格
					for( int i = 0; i < self_Value.drawDataDay; i++ )
					{
						// The method stops early when there are fewer distinct dates than days. A
						// null list from getAllDataTime throws here, and the exception is logged.
						if( i >= allTimeList.Count() )
							return;

						// Each separator sits on a column's left edge; for i=0 it coincides with
						// the left plot boundary.
						dc.DrawLine( p3, new Point( x + drawGapLong * i, y1 ), new Point( x + drawGapLong * i, y2 ) );
						dc.DrawLine( p3, new Point( x + drawGapLong * i, y22 ), new Point( x + drawGapLong * i, y3 ) );

						//画日期
						FormattedText ft = new FormattedText( allTimeList[i],
							System.Globalization.CultureInfo.InvariantCulture,
							FlowDirection.LeftToRight,
							new Typeface( font.ToString() ),
							self_Value.timeTxtFontSize,
							b1 );

						// The date text starts at the column's left edge, 4 px into the time band.
						dc.DrawText( ft, new Point( x + drawGapLong * i, y3 + 4 ) );
					}
				}
				catch( Exception e )
				{
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|DrawOtherDayPicBackGrid|" + e.ToString() );
				}
			}

			/// <summary>
			/// 获取所有的日期tag
			/// </summary>
			/// <returns></returns>
			private List<String> getAllDataTime()
			{
				// Walks the data in order, strips the first five characters of tradeDay, and adds
				// a value each time it differs from the previous one. Only consecutive repeats
				// collapse, so a date that reappears later is added again. A tradeDay shorter than
				// five characters throws, and the method returns null.
				try
				{
					List<String> returntm = new List<string>();
					String curr = "";
					//提取日期显示
					foreach( MinuteData item in self_Value.allDrawData )
					{
						String sed = item.tradeDay.Substring( 5 );
						if( curr == "" )
						{
							curr = sed;
							returntm.Add( curr );
							continue;
						}

						if( !curr.Equals( sed ) )
						{
							curr = sed;
							returntm.Add( curr );
						}
					}

					return returntm;
				}
				catch( Exception e )
				{
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|getAllDataTime|" + e.ToString() );
					return null;
				}
			}

			//画价格水平网格
			private void DrawHPriceGird( DrawingContext dc )
			{
				// Picks an even band count si so that each band is 40–80 px, starting from 4 with
				// a floor of 2. For example, height 364 gives 91 (too tall), so si becomes 6 and
				// bands are about 60.7 px. Height 100 gives 25 (too short), so si becomes 2 and
				// bands are 50 px.
				try
				{
					if( self_Value == null || Double.IsInfinity( self_Value.minuteHeight ) )
						return;

					int si = 4;
					double diff = self_Value.minuteHeight / si;
					while( diff > 80 )
					{
						si += 2;
						diff = self_Value.minuteHeight / si;
					}

					while( diff < 40 )
					{
						si -= 2;
						if( si < 2 )
						{
							si = 2;
							diff = self_Value.minuteHeight / si;
							break;
						}

						diff = self_Value.minuteHeight / si;
					}

					// The range comes from the data first, then widens to include drawLastData.
					// Its price can only lower the minimum when it is positive.
					CalMaxMinPriceValue( self_Value.allDrawData, out self_Value.maxMinutePrice, out self_Value.minMinutePrice );

					//需要安内存中的数据进行处理最值
					if( self_Value.drawLastData != null )
					{
						if( self_Value.maxMinutePrice < self_Value.drawLastData.newPrice )
						{
							self_Value.maxMinutePrice = self_Value.drawLastData.newPrice;
						}
						if( self_Value.minMinutePrice > self_Value.drawLastData.newPrice && self_Value.drawLastData.newPrice > 0 )
						{
							self_Value.minMinutePrice = self_Value.drawLastData.newPrice;
						}
					}

					double tempRectheight = 0;
					//需要处理昨结算价（中间价）最大值和最小值
					if( Math.Abs( self_Value.yesterdayPrice - self_Value.minMinutePrice ) < Math.Abs( self_Value.maxMinutePrice - self_Value.yesterdayPrice ) )
					{
						tempRectheight = 2 * Math.Abs( self_Value.maxMinutePrice - self_Value.yesterdayPrice ) / si;
					}
					else
					{
						tempRectheight = 2 * Math.Abs( self_Value.yesterdayPrice - self_Value.minMinutePrice ) / si;
					}
					//重置最大值和最小值
					self_Value.maxMinutePrice = self_Value.yesterdayPrice + tempRectheight * si / 2;
					self_Value.minMinutePrice = self_Value.yesterdayPrice - tempRectheight * si / 2;

					double y = self_Value.picTopHeight + self_Value.perPicHeight;
					double x = self_Value.picLeftWidth;
					double x1 = self_Value.minutePicWidth - self_Value.picRightWidth;

					//暂时统一颜色
					Pen p = new Pen();
					Brush b = new SolidColorBrush( self_Value.backGridColor );
					p.Brush = b;
					p.DashStyle = System.Windows.Media.DashStyles.Solid;
					p.Thickness = 0.5;

					Pen p2 = new Pen();
					p2.Brush = b;
					p2.DashStyle = System.Windows.Media.DashStyles.Solid;
					p2.Thickness = 1.5;

					String str = "";
					String str1 = "";
					FontFamily font = new System.Windows.Media.FontFamily( self_Value.picGridFontName );

					Brush tempredColor = new SolidColorBrush( self_Value.upYesPriceColor );
					Brush tempgreenColor = new SolidColorBrush( self_Value.downYesPriceColor );
					Brush tempblueColor = new SolidColorBrush( self_Value.yesterPriceColor );
					// si bands need si+1 lines, from the top to the bottom of the pane.
					for( int i = 0; i <= si; i++ )
					{
						double tempY = y + i * diff;

						//中间线加粗
						if( i == si / 2 )
						{
							dc.DrawLine( p2, new Point( x, tempY ), new Point( x1, tempY ) );
						}
						else
						{
							dc.DrawLine( p, new Point( x, tempY ), new Point( x1, tempY ) );
						}

						//值得计算,计算左边的价格点的值
						double comValue = self_Value.maxMinutePrice - tempRectheight * i;
						str = ZdFunction.getPictureLineValue( self_Value.comUnit, comValue, self_Value.dotLen ).ToString( self_Value.marketDotLen );
						// The right-hand label is the percent change from yesterdayPrice, with 3
						// decimals. A zero yesterdayPrice shows "0%" to avoid dividing by zero.
						if( self_Value.yesterdayPrice != 0 )
						{
							str1 = ( ( self_Value.maxMinutePrice - tempRectheight * i - self_Value.yesterdayPrice ) * 100 / self_Value.yesterdayPrice ).ToString( "f3" ) + "%";
						}
						else
						{
							str1 = "0%";
						}
						// These checks replace a formatted NaN result with zero.
						if( str == "非数字" )
						{
							str = "0";
						}
						if( str1 == "非数字%" )
						{
							str1 = "0";
						}

						FormattedText ft, ft1;
						//画出坐标刻度
						if( i < si / 2 )
						{
							ft = new FormattedText( str,
							  System.Globalization.CultureInfo.InvariantCulture,
							  FlowDirection.LeftToRight,
							  new Typeface( font.ToString() ),
							  self_Value.timeTxtFontSize,
							  tempredColor );

							ft1 = new FormattedText( str1,
							   System.Globalization.CultureInfo.InvariantCulture,
							   FlowDirection.LeftToRight,
							   new Typeface( font.ToString() ),
							   self_Value.timeTxtFontSize,
							   tempredColor );
						}
						else if( i == si / 2 )
						{
							ft = new FormattedText( str,
							  System.Globalization.CultureInfo.InvariantCulture,
							  FlowDirection.LeftToRight,
							  new Typeface( font.ToString() ),
							  self_Value.timeTxtFontSize,
							  tempblueColor );

							ft1 = new FormattedText( str1,
							   System.Globalization.CultureInfo.InvariantCulture,
							   FlowDirection.LeftToRight,
							   new Typeface( font.ToString() ),
							   self_Value.timeTxtFontSize,
							   tempblueColor );
						}
						else
						{
							ft = new FormattedText( str,
							  System.Globalization.CultureInfo.InvariantCulture,
							  FlowDirection.LeftToRight,
							  new Typeface( font.ToString() ),
							  self_Value.timeTxtFontSize,
							  tempgreenColor );

							ft1 = new FormattedText( str1,
							   System.Globalization.CultureInfo.InvariantCulture,
							   FlowDirection.LeftToRight,
							   new Typeface( font.ToString() ),
							   self_Value.timeTxtFontSize,
							   tempgreenColor );
						}

						// The bottom label is raised 16 px instead of 8 so that it stays above the
						// pane's bottom edge rather than being centred on it.
						if( i == si )
						{
							dc.DrawText( ft, new Point( x - ft.Width - 2, tempY - 16 ) );
							dc.DrawText( ft1, new Point( x1 + 2, tempY - 16 ) );
						}
						else
						{
							dc.DrawText( ft, new Point( x - ft.Width - 2, tempY - 8 ) );
							dc.DrawText( ft1, new Point( x1 + 2, tempY - 8 ) );
						}
					}
				}
				catch( Exception e )
				{
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|DrawHPriceGird|" + e.ToString() );
				}
			}

			//画成交量水平网格
			private void DrawHVolGrid( DrawingContext dc )
			{
				// Picks a band count si so that bands are 30–60 px, starting at 3 with a minimum
				// of 1. For example, height 164 gives 164/3 ≈ 54.7, so si stays 3.
				try
				{
					if( self_Value == null || Double.IsInfinity( self_Value.tradeVolHeight ) )
						return;

					//先计算步数
					int si = 3;
					//步长
					double diff = self_Value.tradeVolHeight / si;
					//步长在30~60之间
					while( diff > 60 )
					{
						si = si + 1;
						diff = self_Value.tradeVolHeight / si;
					}

					while( diff < 30 )
					{
						si = si - 1;
						if( si < 1 )
						{
							si = 1;
							diff = self_Value.tradeVolHeight / si;
							break;
						}

						diff = self_Value.tradeVolHeight / si;
					}

					//需要处理内存中的最大和最小值
					CalMaxVolValue( self_Value.allDrawData, out self_Value.maxTradeVol );

					if( self_Value.drawLastData != null )
					{
						if( self_Value.drawLastData.tradeVol > self_Value.maxTradeVol )
						{
							self_Value.maxTradeVol = self_Value.drawLastData.tradeVol;
						}
					}

					// The step is rounded up to a whole number and the maximum is rebuilt from it,
					// so every label is an integer. For example, max 1000 with si 3 gives step 334
					// and a new max of 1002.
					double temDiffVol = self_Value.maxTradeVol / si;
					temDiffVol = Math.Ceiling( temDiffVol );
					self_Value.maxTradeVol = temDiffVol * si;

					double y = self_Value.lineObject.GetYValue() + self_Value.perPicHeight;
					double x = self_Value.picLeftWidth;
					double x1 = self_Value.minutePicWidth - self_Value.picRightWidth;

					Pen p = new Pen();
					Brush b = new SolidColorBrush( self_Value.backGridColor );
					p.Brush = b;
					p.DashStyle = System.Windows.Media.DashStyles.Solid;
					p.Thickness = 0.5;

					Brush b1 = new SolidColorBrush( self_Value.volLineColor );
					FontFamily font = new System.Windows.Media.FontFamily( self_Value.picGridFontName );
					// Only si lines are drawn (i < si), labelled from the top down, for example
					// 1002, 668, 334. The pane's bottom line is already drawn by the frame.
					for( int i = 0; i < si; i++ )
					{
						double tempY = y + i * diff;
						dc.DrawLine( p, new Point( x, tempY ), new Point( x1, tempY ) );

						string str = (self_Value.maxTradeVol - (temDiffVol * i)).ToString( "f0" );

						FormattedText ft = new FormattedText( str,
							System.Globalization.CultureInfo.InvariantCulture,
							FlowDirection.LeftToRight,
							new Typeface( font.ToString() ),
							self_Value.timeTxtFontSize,
							b1 );

						dc.DrawText( ft, new Point( x - ft.Width - 2, tempY - 8 ) );
					}
				}
				catch( Exception e )
				{
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|DrawHVolGrid|" + e.ToString() );
				}
			}

			//计算最大值和最小值,暂时只做一天
			private void CalMaxMinPriceValue( List<MinuteData> l, out double max, out double min )
			{
				// Both values stay 0 when the list is empty or every entry has tradeVol -1, which
				// marks entries to skip. The first valid entry seeds both values. perPrice is
				// included so the average line also fits the range.
				max = 0;
				min = 0;
				bool KeyTag = true;
				try
				{
					for( int i = 0; i < l.Count(); i++ )
					{
						if( l[i].tradeVol == -1 )
						{
							continue;
						}

						if( KeyTag )
						{
							max = l[i].newPrice;
							min = l[i].newPrice;
							KeyTag = false;
						}
						if( max < l[i].newPrice )
						{
							max = l[i].newPrice;
						}
						if( min > l[i].newPrice )
						{
							min = l[i].newPrice;
						}

						if( max < l[i].perPrice )
						{
							max = l[i].perPrice;
						}
						if( min > l[i].perPrice )
						{
							min = l[i].perPrice;
						}
					}
				}
				catch( Exception e )
				{
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|CalMaxMinPriceValue|" + e.ToString() );
				}
			}

			//计算最大值,暂时只做一天
			private void CalMaxVolValue( List<MinuteData> l, out double max )
			{
				// Returns 0 for an empty list; otherwise the largest tradeVol, seeded from the
				// first entry.
				max = 0;
				try
				{
					for( int i = 0; i < l.Count(); i++ )
					{
						if( i == 0 )
							max = l[i].tradeVol;
						if( max < l[i].tradeVol )
						{
							max = l[i].tradeVol;
						}
					}
				}
				catch( Exception e )
				{
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|CalMaxVolValue|" + e.ToString() );
				}
			}

			/// <summary>
			/// formButton is a string of flag characters. This returns the character index of the
			/// buttonNum-th '1', or -1 if there is none. For example, "10011" with buttonNum 2
			/// returns 3.
			/// </summary>
			public int getFormButtonIndex( int buttonNum )
			{
				int iNum = 0;
				for( int i = 0; i < self_Value.formButton.Length; i++ )
				{
					string str = Convert.ToString( self_Value.formButton.Substring( i, 1 ) );
					if( str == "1" )
					{
						iNum += 1;
						if( iNum == buttonNum )
						{
							return i;
						}
					}
				}

				return -1;
			}

			/// <summary>
			/// Maps a flag index to the command code returned to callers; any index outside 0–4,
			/// including -1, gives -1.
			/// </summary>
			public int getFormButtonReturn( int formButtonIndex )
			{
				if( formButtonIndex == 0 )
				{
					return 1; //维护
				}
				else if( formButtonIndex == 1 )
				{
					return 2; //修改
				}
				else if( formButtonIndex == 2 )
				{
					return 7; //预警设置
				}
				else if( formButtonIndex == 3 )
				{
					return 3; //最小化
				}
				else if( formButtonIndex == 4 )
				{
					return 4; //关闭
				}
				else
				{
					return -1;
				}
			}

			//关闭按钮检测
			public int CloseWindows( Point e, int CloseSize = 10 )
			{
				// Button boxes are laid out right to left. The first box spans
				// minutePicWidth-CloseSize-2 to minutePicWidth-2, and each next box is CloseSize+2
				// further left; at width 800 with size 10 that is 788–798, then 776–786. Box i
				// maps to the i-th set flag. Edges are not hits because the comparisons are
				// strict.
				try
				{
					//关闭界面
					double formL = self_Value.minutePicWidth - CloseSize - 2; //窗口关闭按钮左边距离
					double formT = 2; //窗口关闭按钮上边距离
					for( int i = 1; i <= self_Value.formButton.Length; i++ )
					{
						if( e.X > formL && e.X < formL + CloseSize && e.Y > formT && e.Y < formT + CloseSize )
						{
							int iNum = getFormButtonIndex( i );
							return getFormButtonReturn( iNum );
						}

						formL = formL - CloseSize - 2;
					}

					return -1;
				}
				catch( Exception eee )
				{
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|CloseWindows|" + eee.ToString() );
					return -1;
				}
			}

			//选中投资线
			public bool SelectPicGapLine( MouseEventArgs e )
			{
				// Hovering over the divider returns true without selecting it. Pressing the left
				// button over it selects it and moves it to the pointer's Y. While it is selected,
				// every call returns true so the drag continues.
				try
				{
					Point p = e.GetPosition( this );
					if( self_Value.lineObject.SelectPoint( p ) )
					{
						if( e.LeftButton == MouseButtonState.Pressed )
						{
							self_Value.lineObject.Selected = true;
							self_Value.lineObject.SetYValue( p.Y );
						}
						else
						{
							return true;
						}
					}

					if( self_Value.lineObject.Selected )
					{
						return true;
					}
					return false;
				}
				catch( Exception eee )
				{
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|SelectPicGapLine|" + eee.ToString() );
					return false;
				}
			}

			//确定线类型
			public bool SetPicGapLine( Point p )
			{
				try
				{
					// This ends a drag: the final Y is stored and the selection is cleared. It
					// returns true only if a drag was in progress.
					if( self_Value.lineObject.Selected )
					{
						self_Value.lineObject.SetYValue( p.Y );
						self_Value.lineObject.Selected = false;
						return true;
					}
					return false;
				}
				catch( Exception e )
				{
					PicErrLogFile.picMinuteErrorLog.log( 5, "MinutePicBack|SetPicGapLine|" + e.ToString() );
					return false;
				}
			}

			// 判断时间值是否在使用区
			public bool TimeIsStop( DateTime drawTime, out int drawCount )
			{
				// drawCount defaults to 30 columns. Breaks are read pairwise by index from
				// stopBeginList and stopEndList. TimeSpan.Hours and .Minutes are components, not
				// totals, and are negative when drawTime is later; for example, a begin 20 minutes
				// before drawTime gives ev1 Hours 0, Minutes -20.
				drawCount = 30;
				bool canDraw = true;
				for( int i = 0; i < self_Value.stopBeginList.Count(); i++ )
				{
					String tmeEnd = self_Value.stopEndList[i].DateValue;
					String tmeBegin = self_Value.stopBeginList[i].DateValue;

					DateTime enddate = DateTime.Parse( MinuteLineValue.NormalizeDate( tmeEnd ) );
					DateTime begindate = DateTime.Parse( MinuteLineValue.NormalizeDate( tmeBegin ) );

					TimeSpan ev1 = begindate.Subtract( drawTime );
					TimeSpan ev2 = enddate.Subtract( drawTime );
					TimeSpan ev3 = enddate.Subtract( begindate );

					//需要判断是否过夜
					if( (self_Value.marketEndTime.Date - self_Value.marketBeginTime.Date).TotalDays > 1 )
					{
						// In an overnight session (open and close dates more than a day apart), a
						// time strictly inside any break stops the search with false.
						if( DateTime.Compare( begindate, drawTime ) < 0 && DateTime.Compare( drawTime, enddate ) < 0 )
						{
							canDraw = false;
							break;
						}
					}

					// For a break shorter than 30 minutes, a time that lands exactly on the break
					// end gets the break start's minute as its column count.
					if( ev3.Hours == 0 && ev3.Minutes > 0 && ev3.Minutes < 30 )
					{
						if( ev2.Hours == 0 && ev2.Minutes == 0 )
						{
							drawCount = begindate.Minute;
						}
					}
					else if( ev3.Hours > 0 && ev3.Minutes > 0 && ev3.Minutes < 30 )
					{
						if( ev1.Hours == 0 && ev1.Minutes < 0 )
						{
							if( begindate.Minute == 30 + ev1.Minutes )
							{
								drawCount = begindate.Minute;
							}
							else if( ev1.Hours == 0 && Math.Abs( ev1.Minutes ) < 30 )
							{
								drawCount = Math.Abs( ev1.Minutes );
								canDraw = true;
							}
							else
							{
								canDraw = false;
							}
						}
						else if( ev2.Hours >= 0 && ev2.Minutes >= 0 )
						{
							if( ev1.Hours <= -1 && ev2.Hours >= 1 )
							{
								canDraw = false;
							}
							else if( ev2.Hours > 0 && ev2.Minutes >= 0 ) //过了第2天
							{
								canDraw = true;
								// This break does not apply, so the check moves on to the next
								// break with canDraw true.
								continue;
							}
							else
							{
								canDraw = false;
							}
						}
					}
					else
					{
						// This branch handles times at or after the break start and not past its
						// end. Exactly at the start returns true. Inside the first 29 minutes, the
						// minutes since the start become drawCount. A time 30 minutes in gives
						// false.
						if( ev1.Hours <= 0 && ev1.Minutes <= 0 && ev2.Hours >= 0 && ev2.Minutes >= 0 )
						{
							canDraw = false;

							if( ev1.Hours == 0 && ev1.Minutes == 0 )
							{
								canDraw = true;
							}
							else if( ev1.Hours > 0 && ev1.Minutes < 0 ) //在第二天了
							{
								if( Math.Abs( ev1.Minutes ) > 30 )
								{
									canDraw = false;
								}
								else
								{
									drawCount = Math.Abs( ev1.Minutes );
									canDraw = true;
								}
							}
							else if( ev1.Hours == 0 && Math.Abs( ev1.Minutes ) < 30 )
							{
								drawCount = Math.Abs( ev1.Minutes );
								canDraw = true;
							}
							else if( ev1.Hours == 0 && Math.Abs( ev1.Minutes ) == 30 )
							{
								canDraw = false;
							}
						}
						else if( ev1.Hours <= 0 && ev1.Minutes <= 0 && ev2.Hours >= 0 && ev2.Minutes < 0 )
						{
							canDraw = true;
							drawCount = Math.Abs( ev2.Minutes );

							if( drawCount > 30 )
							{
								drawCount = 30;
							}
							else if( ev2.Hours == 0 && ev2.Minutes < 0 )
							{
								drawCount = Math.Abs( ev2.Minutes );
								canDraw = true;
							}
						}
					}
				}

				// The result is whatever the last processed break assigned, unless an overnight
				// break ended the loop early.
				return canDraw;
			}
		}

	}
}
